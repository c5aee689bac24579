using UnityEngine;

/// <summary>
/// A level by its campaign and its index in that campaign, counted from 1.
/// </summary>
public class CampaignLevelIndex
{
    public Campaign campaign;
    public int levelIndex;

    public CampaignLevelIndex(Campaign campaign, int levelIndex)
    {
        this.campaign = campaign;
        this.levelIndex = levelIndex;
    }

    public LevelConfig GetLevelConfig()
    {
        return CampaignConfig.GetCampaign(campaign).Levels[levelIndex - 1];
    }

    /// <summary>
    /// The index counted through all campaigns, from 1.
    /// </summary>
    public int GetTotalIndex()
    {
        int total = levelIndex;
        for (Campaign prev = campaign.GetPrevCampaign(); prev != Campaign.None; prev = prev.GetPrevCampaign())
        {
            total += CampaignConfig.GetCampaign(prev).LevelCount;
        }
        return total;
    }

    /// <summary>
    /// The level after the given one, going on into the next campaign; the game's last level gives
    /// itself.
    /// </summary>
    public static CampaignLevelIndex GetNextLevelConfig(Campaign campaign, int levelIndex)
    {
        if (levelIndex >= CampaignConfig.GetCampaign(campaign).LevelCount && campaign.GetNextCampaign() != Campaign.None)
        {
            return new CampaignLevelIndex(campaign.GetNextCampaign(), 1);
        }
        return ConstructValidLevelIndex(campaign, levelIndex + 1);
    }

    /// <summary>
    /// The level before the given one, going back into the previous campaign; the first level gives
    /// itself.
    /// </summary>
    public static CampaignLevelIndex GetPrevLevelIndex(Campaign campaign, int levelIndex)
    {
        Campaign prev = campaign.GetPrevCampaign();
        if (levelIndex <= 1 && prev != Campaign.None)
        {
            return new CampaignLevelIndex(prev, CampaignConfig.GetCampaign(prev).LevelCount);
        }
        return ConstructValidLevelIndex(campaign, levelIndex - 1);
    }

    public static CampaignLevelIndex ConstructValidLevelIndex(Campaign campaign, int levelIndex)
    {
        return new CampaignLevelIndex(campaign, Mathf.Clamp(levelIndex, 1, CampaignConfig.GetCampaign(campaign).LevelCount));
    }
}
