using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A page button of the simple map: the level's number, a lock or the stars won.
/// </summary>
public class LevelButtonNewNGUI : LevelButtonNew
{
    public UILabel numberLabel;
    public GameObject lockIcon;
    public List<GameObject> stars;

    /// <summary>
    /// A level the campaign does not have hides the button. The avatars of the level shown before
    /// go.
    /// </summary>
    public void SetCampaignAndLevelIndex(Campaign campaign, int levelIndex)
    {
        if (this.campaign != campaign || this.levelIndex != levelIndex)
        {
            foreach (FriendButtonUnity friend in GetComponentsInChildren<FriendButtonUnity>(true))
            {
                NGUITools.Destroy(friend.gameObject);
            }
        }
        this.campaign = campaign;
        this.levelIndex = levelIndex;
        name = "Level" + levelIndex;
        bool exists = levelIndex <= CampaignConfig.GetCampaign(campaign).LevelCount;
        NGUITools.SetActive(gameObject, exists);
        if (exists)
        {
            numberLabel.text = levelIndex.ToString();
            NGUITools.SetActive(lockIcon, !ProgressLogic.IsLevelUnlocked(campaign, levelIndex));
            int starCount = ProgressLogic.GetStars(new CampaignLevelIndex(campaign, levelIndex).GetLevelConfig());
            for (int i = 0; i < stars.Count; i++)
            {
                NGUITools.SetActive(stars[i], i < starCount);
            }
        }
    }

    /// <summary>
    /// Opens the level when it is unlocked; a campaign short of its requirements offers its unlock.
    /// </summary>
    private void OnClick()
    {
        if (ProgressLogic.IsLevelUnlocked(campaign, levelIndex))
        {
            ScenesLogic.LoadLevel(new CampaignLevelIndex(campaign, levelIndex).GetLevelConfig());
        }
        else if (ProgressLogic.GetCampaignUnlockState(campaign) == UnlockState.RequirementsNotMet)
        {
            ProgressLogic.StartCampaign(campaign);
        }
    }
}
