using UnityEngine;

/// <summary>
/// Scene changes: each sets The.level and loads the Game, WorldMap or Menu scene.
/// </summary>
public static class ScenesLogic
{
    /// <summary>
    /// The star effects play anew in every level loaded.
    /// </summary>
    public static void LoadLevel(LevelConfig level)
    {
        The.level = level;
        ProgressLogic.gotStar1.Clear();
        ProgressLogic.gotStar2.Clear();
        ProgressLogic.gotStar3.Clear();
        Application.LoadLevel("Game");
    }

    public static void LoadNextUnlockedLevel()
    {
        LoadLevel(ProgressLogic.GetNextUnlockedLevel());
    }

    public static void LoadIncompletedLevel()
    {
        LoadLevel(ProgressLogic.GetIncompletedLevel());
    }

    public static void Replay()
    {
        LoadLevel(The.level);
    }

    /// <summary>
    /// Past the game's last level, or into a campaign not playable yet, this goes to the map.
    /// </summary>
    public static void NextLevel()
    {
        CampaignLevelIndex next = CampaignLevelIndex.GetNextLevelConfig(The.level.Campaign, The.level.Index);
        if (next.GetLevelConfig() != The.level && ProgressLogic.IsLevelUnlocked(next.campaign, next.levelIndex))
        {
            LoadLevel(next.GetLevelConfig());
        }
        else
        {
            LoadWorldMapScene();
        }
    }

    /// <summary>
    /// Back to the map from a level; the map keeps the level as the chosen one.
    /// </summary>
    public static void QuitGame()
    {
        Application.LoadLevel("WorldMap");
    }

    /// <summary>
    /// With a campaign, its first level becomes the chosen one; without, the map chooses the next
    /// unlocked level.
    /// </summary>
    public static void LoadWorldMapScene(Campaign campaign = Campaign.None)
    {
        The.level = campaign == Campaign.None ? null : CampaignConfig.GetCampaign(campaign).Levels[0];
        Application.LoadLevel("WorldMap");
    }

    public static void LoadMenu()
    {
        The.level = null;
        Application.LoadLevel("Menu");
    }
}
