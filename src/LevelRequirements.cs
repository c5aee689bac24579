/// <summary>
/// What opens a campaign. Any one requirement that is set and met is enough.
/// </summary>
public class LevelRequirements
{
    /// <summary>
    /// A zero count, or ArtifactKind.None, marks that requirement as unset; IsStars and the other
    /// Is methods report which ones are set.
    /// </summary>
    private int stars;
    private int ruby;
    private int friends;
    private ArtifactKind artifact;

    /// <summary>
    /// With every argument left at its default, no requirement is set, so Fits returns false for
    /// every campaign.
    /// </summary>
    public LevelRequirements(int stars = 0, int ruby = 0, int friends = 0, ArtifactKind artifact = ArtifactKind.None)
    {
        this.stars = stars;
        this.ruby = ruby;
        this.friends = friends;
        this.artifact = artifact;
    }

    public bool IsStars()
    {
        return stars > 0;
    }

    public bool IsRuby()
    {
        return ruby > 0;
    }

    public bool IsFriends()
    {
        return friends > 0;
    }

    public bool IsArtifact()
    {
        return artifact != ArtifactKind.None;
    }

    public int GetStars()
    {
        return stars;
    }

    public int GetRuby()
    {
        return ruby;
    }

    public int GetFriends()
    {
        return friends;
    }

    public ArtifactKind GetArtifact()
    {
        return artifact;
    }

    /// <summary>
    /// True once any set requirement is met. For example, with stars 30 and ruby 50, a player with
    /// 30 total stars and no rubies fits. The campaign argument is not read here.
    /// </summary>
    public virtual bool Fits(Campaign campaign)
    {
        return (IsStars() && ProgressLogic.GetTotalStars() >= stars)
            || (IsRuby() && Wealth.Get(WealthType.RUBIES) >= ruby)
            || (IsFriends() && Friends.GetFriendsCount() >= friends)
            || (IsArtifact() && ProgressLogic.HasArtifact(artifact));
    }
}
