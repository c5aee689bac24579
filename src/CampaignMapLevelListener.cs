using UnityEngine;

/// <summary>
/// Shows the map's current level number.
/// </summary>
public class CampaignMapLevelListener : MonoBehaviour
{
    public UILabel levelLabel;

    public void SetCurrentLevelIndex(CampaignLevelIndex index)
    {
        levelLabel.text = string.Format(Localization.Get("LevelName"), index.GetTotalIndex());
    }
}
