using System.Collections.Generic;

/// <summary>
/// Answers from The.progress: scores, stars, which levels and campaigns are open or completed.
/// A campaign is unlocked when the one before it is completed, and playable when it also meets
/// its requirements.
/// </summary>
public static class ProgressLogic
{
    /// <summary>
    /// Levels whose star effects already played since the level was loaded.
    /// </summary>
    public static List<LevelConfig> gotStar1 = new List<LevelConfig>();
    public static List<LevelConfig> gotStar2 = new List<LevelConfig>();
    public static List<LevelConfig> gotStar3 = new List<LevelConfig>();

    /// <summary>
    /// Without a loaded progress every campaign reads as empty.
    /// </summary>
    private static CampaignInfo GetCampaignInfo(Campaign campaign)
    {
        if (The.progress == null)
        {
            return new CampaignInfo();
        }
        if (!The.progress.levels.ContainsKey(campaign))
        {
            The.progress.levels[campaign] = new CampaignInfo();
        }
        return The.progress.levels[campaign];
    }

    public static int GetLevelScores(Campaign campaign, int levelIndex)
    {
        int score;
        GetCampaignInfo(campaign).levelScores.TryGetValue(levelIndex, out score);
        return score;
    }

    public static bool IsLevelCompleted(Campaign campaign, int levelIndex)
    {
        return GetCampaignInfo(campaign).levelScores.ContainsKey(levelIndex);
    }

    public static bool IsLevelUnlocked(Campaign campaign, int levelIndex)
    {
        return GetCampaignUnlockState(campaign) == UnlockState.Unlocked && (levelIndex == 1 || IsLevelCompleted(campaign, levelIndex - 1));
    }

    /// <summary>
    /// Keeps the best score and saves.
    /// </summary>
    public static void SetLevelCompleted(Campaign campaign, int levelIndex, int score)
    {
        CampaignInfo info = GetCampaignInfo(campaign);
        if (!info.levelScores.ContainsKey(levelIndex) || info.levelScores[levelIndex] < score)
        {
            info.levelScores[levelIndex] = score;
        }
        info.lastLevel = System.Math.Max(info.lastLevel, levelIndex);
        Saves.SaveProgress();
    }

    public static int GetStars(LevelConfig level, int score)
    {
        int stars = 0;
        while (stars < 3 && score >= level.GetNeededScoreFor(stars + 1))
        {
            stars++;
        }
        return stars;
    }

    /// <summary>
    /// A level not won has no stars, even where its first star needs nothing.
    /// </summary>
    public static int GetStars(LevelConfig level)
    {
        return IsLevelCompleted(level.Campaign, level.Index) ? GetStars(level, GetLevelScores(level.Campaign, level.Index)) : 0;
    }

    public static int GetStarsInCampaign(Campaign campaign)
    {
        int stars = 0;
        foreach (LevelConfig level in CampaignConfig.GetCampaign(campaign).Levels)
        {
            stars += GetStars(level);
        }
        return stars;
    }

    public static int GetMaxStarsInCampaign(Campaign campaign)
    {
        return CampaignConfig.GetCampaign(campaign).LevelCount * 3;
    }

    /// <summary>
    /// The stars of every campaign plus the stars bought.
    /// </summary>
    public static int GetTotalStars()
    {
        int stars = The.progress.stars;
        foreach (Campaign campaign in CampaignSetup.Campaigns.Keys)
        {
            stars += GetStarsInCampaign(campaign);
        }
        return stars;
    }

    public static int GetTotalCompletedLevelsCount(Progress progress)
    {
        int count = 0;
        foreach (CampaignInfo info in progress.levels.Values)
        {
            count += info.levelScores.Count;
        }
        return count;
    }

    public static int GetCurrentGold()
    {
        return The.progress.gold;
    }

    public static bool HasArtifact(ArtifactKind artifact)
    {
        return The.progress.artifacts.Contains(artifact);
    }

    /// <summary>
    /// The first level not completed yet, or LevelCount + 1 when the campaign is completed.
    /// </summary>
    private static int GetNextLevelIndex(Campaign campaign)
    {
        int index = 1;
        while (index <= CampaignConfig.GetCampaign(campaign).LevelCount && IsLevelCompleted(campaign, index))
        {
            index++;
        }
        return index;
    }

    public static bool IsCampaignCompleted(Campaign campaign)
    {
        return GetNextLevelIndex(campaign) > CampaignConfig.GetCampaign(campaign).LevelCount;
    }

    public static bool IsGameCompleted()
    {
        foreach (Campaign campaign in CampaignSetup.Campaigns.Keys)
        {
            if (!IsCampaignCompleted(campaign))
            {
                return false;
            }
        }
        return true;
    }

    public static bool IsCampaignUnlocked(Campaign campaign)
    {
        Campaign prev = campaign.GetPrevCampaign();
        return prev == Campaign.None || IsCampaignCompleted(prev);
    }

    public static bool IsCampaignRequirementsNotMet(Campaign campaign)
    {
        return !CampaignConfig.GetCampaign(campaign).levelRequirements.Fits(campaign);
    }

    public static UnlockState GetCampaignUnlockState(Campaign campaign)
    {
        if (!IsCampaignUnlocked(campaign))
        {
            return UnlockState.Locked;
        }
        return IsCampaignRequirementsNotMet(campaign) ? UnlockState.RequirementsNotMet : UnlockState.Unlocked;
    }

    /// <summary>
    /// The highest campaign that can be played.
    /// </summary>
    public static Campaign GetMaxUnlockedCampaign()
    {
        Campaign max = Campaign.None;
        foreach (Campaign campaign in CampaignSetup.Campaigns.Keys)
        {
            if (campaign > max && GetCampaignUnlockState(campaign) == UnlockState.Unlocked)
            {
                max = campaign;
            }
        }
        return max;
    }

    /// <summary>
    /// The next level to play; in a completed campaign the index is one past its last level.
    /// </summary>
    public static CampaignLevelIndex GetCurrentLevelAndCampaign()
    {
        Campaign campaign = GetMaxUnlockedCampaign();
        return new CampaignLevelIndex(campaign, GetNextLevelIndex(campaign));
    }

    public static CampaignLevelIndex GetMaxUnlockedLevelAndCampaign()
    {
        Campaign campaign = GetMaxUnlockedCampaign();
        return CampaignLevelIndex.ConstructValidLevelIndex(campaign, GetNextLevelIndex(campaign));
    }

    public static LevelConfig GetNextUnlockedLevel()
    {
        return GetMaxUnlockedLevelAndCampaign().GetLevelConfig();
    }

    /// <summary>
    /// The first playable level that still lacks a star, else the next unlocked level.
    /// </summary>
    public static LevelConfig GetIncompletedLevel()
    {
        foreach (KeyValuePair<Campaign, CampaignConfig> pair in CampaignSetup.Campaigns)
        {
            foreach (LevelConfig level in pair.Value.Levels)
            {
                if (IsLevelUnlocked(pair.Key, level.Index) && GetStars(level) < 3)
                {
                    return level;
                }
            }
        }
        return GetNextUnlockedLevel();
    }

    /// <summary>
    /// A campaign short of its requirements opens its unlock popup, which starts it again once
    /// bought; any other shows its levels.
    /// </summary>
    public static void StartCampaign(Campaign campaign)
    {
        if (GetCampaignUnlockState(campaign) == UnlockState.RequirementsNotMet)
        {
            CampaignUnlockPopup.ShowPopup(campaign, () => StartCampaign(campaign), null);
        }
        else
        {
            WorldMapPopup.ShowPopup(campaign);
        }
    }

    public static void StartMaxCampaign()
    {
        StartCampaign(GetMaxUnlockedCampaign());
    }
}
