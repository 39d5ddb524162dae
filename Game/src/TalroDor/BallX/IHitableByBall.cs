namespace TalroDor.BallX
{
    /// <summary>
    /// Anything a ball's path can hit that reacts to it: bricks count down, pickups are collected.
    /// </summary>
    public interface IHitableByBall
    {
        void HitByBall();
    }
}
