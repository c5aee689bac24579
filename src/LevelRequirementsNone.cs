/// <summary>
/// No requirement: the campaign is always open.
/// </summary>
public class LevelRequirementsNone : LevelRequirements
{
    public override bool Fits(Campaign campaign)
    {
        return true;
    }
}
