/// <summary>
/// Reward type of a cleared quest, as the server sends it in typ.
/// </summary>
public enum ClearType
{
    None = 0,
    Coupon = 1,
    Point = 2,
}
