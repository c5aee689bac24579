using System.Collections.Generic;

/// <summary>
/// A campaign: its levels in order, what opens it and the race of its monsters.
/// </summary>
public class CampaignConfig
{
    public List<LevelConfig> Levels = new List<LevelConfig>();
    public LevelRequirements levelRequirements;
    public string Race;

    public CampaignConfig(string race, LevelRequirements levelRequirements)
    {
        Race = race;
        this.levelRequirements = levelRequirements;
    }

    public int LevelCount
    {
        get { return Levels.Count; }
    }

    /// <summary>
    /// Null for a campaign the setup does not have.
    /// </summary>
    public static CampaignConfig GetCampaign(Campaign campaign)
    {
        CampaignConfig config;
        CampaignSetup.Campaigns.TryGetValue(campaign, out config);
        return config;
    }
}
