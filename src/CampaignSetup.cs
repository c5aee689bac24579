/// <summary>
/// The campaigns in play order. The second opens, once the first is completed, with enough stars,
/// friends or the ruby unlocker.
/// </summary>
public static class CampaignSetup
{
    public static DictionaryFixed<Campaign, CampaignConfig> Campaigns = new DictionaryFixed<Campaign, CampaignConfig>
    {
        { Campaign.Meadow, new CampaignConfig("Goblin", new LevelRequirementsNone()) },
        { Campaign.Castle, new CampaignConfig("Troll", new LevelRequirements(stars: 10, friends: 3, artifact: ArtifactKind.UnlockerRuby)) }
    };

    /// <summary>
    /// None after the last campaign.
    /// </summary>
    public static Campaign GetNextCampaign(this Campaign campaign)
    {
        return Campaigns.ContainsKey(campaign + 1) ? campaign + 1 : Campaign.None;
    }

    public static Campaign GetPrevCampaign(this Campaign campaign)
    {
        return Campaigns.ContainsKey(campaign - 1) ? campaign - 1 : Campaign.None;
    }
}
