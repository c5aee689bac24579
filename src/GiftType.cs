/// <summary>
/// A kind of gift; GIFT is its only value.
/// </summary>
public enum GiftType
{
	GIFT
}
