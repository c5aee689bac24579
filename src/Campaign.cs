/// <summary>
/// Values follow play order; the next and previous campaigns are the value plus or minus one.
/// </summary>
public enum Campaign
{
    None = 0,
    Meadow = 1,
    Castle = 2
}
