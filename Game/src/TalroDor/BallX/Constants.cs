namespace TalroDor.BallX
{
    /// <summary>
    /// Tags the ball game gives its scene objects: pickups (AddBall, AddCoin) and the floor wall.
    /// </summary>
    public static class Constants
    {
        public const string PICKABLE_TAG = "Pickable";
        public const string FLOOR_TAG = "Floor";
    }
}
