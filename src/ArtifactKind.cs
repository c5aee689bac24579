/// <summary>
/// Artifacts a campaign can require; CampaignSetup asks UnlockerRuby of Castle.
/// </summary>
public enum ArtifactKind
{
    None,
    UnlockerRuby
}
