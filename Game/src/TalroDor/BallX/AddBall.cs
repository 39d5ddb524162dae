namespace TalroDor.BallX
{
    /// <summary>
    /// Pickup: a ball passing it gives one more ball from the next turn.
    /// </summary>
    public class AddBall : Pickup<AddBall>
    {
    }
}
