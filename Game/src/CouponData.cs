/// <summary>
/// A coupon the user holds; GlobalData keeps the list. No field of it is read yet.
/// </summary>
public class CouponData
{
}
