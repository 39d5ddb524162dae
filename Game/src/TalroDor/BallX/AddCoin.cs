namespace TalroDor.BallX
{
    /// <summary>
    /// Pickup: a ball passing it gives 10 coins.
    /// </summary>
    public class AddCoin : Pickup<AddCoin>
    {
    }
}
