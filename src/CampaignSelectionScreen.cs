/*
 * Lets the player pick a campaign. ShowPopup checks progress and opens the preloaded screen, or
 * starts the furthest campaign directly when the screen is missing. On awake, the screen registers
 * itself as the static instance, loads or creates the save, and centres the button of the furthest
 * unlocked campaign. StartCampaign hands the choice to the caller's callback, or starts the
 * campaign itself when there is none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CampaignSelectionScreen : IngamePopup
{
    public List<CampaignSelectionButton> campaignButtonList;

    private static CampaignSelectionScreen instance;
    public UIProgressBar progress;
    public Transform progressShow;
    public GameObject leftButton;
    public GameObject rightButton;

    internal Action<Campaign> setCampaignAction;

    public static bool PopupExists()
    {
        return PrefabLibrary.PopupExists(typeof(CampaignSelectionScreen));
    }

    public static void ShowPopup(Action<Campaign> setCampaignAction = null)
    {
        Saves.CheckProgress();

        if (PopupExists())
        {
            var popup = PrefabLibrary.GetPreloadedPopup(typeof (CampaignSelectionScreen)) as CampaignSelectionScreen;

            popup.StartAnimation();
            // The callback is set after the animation starts, and StartCampaign uses it in place
            // of the default start.
            popup.setCampaignAction = setCampaignAction;

            VascoHelper.Check();
            return;
        }

        ProgressLogic.StartMaxCampaign();
    }

    public void NotifyScroll()
    {
        // The marker moves from x = 100 at progress 0 to x = -100 at progress 1. The left arrow
        // hides at or below 0.1667, and the right arrow at or above 0.8333.
        progressShow.localPosition = new Vector3(-200*(progress.value - 0.5f), 0);
        if (leftButton != null)
            NGUITools.SetActive(leftButton, !(progress.value <= 0.16666667f));
        if (rightButton != null)
            NGUITools.SetActive(rightButton, !(progress.value >= 0.8333333f));
    }

    private void CenterCurrentCampaignButton()
    {
        foreach (var button in campaignButtonList)
        {
            button.campaignSelectionScreen = this;
        }

        var campaign = ProgressLogic.GetMaxUnlockedCampaign();
        
        Debug.Log("CenterCurrentCampaignButton: " + campaign);
        // Only the first button for that campaign is centred.
        foreach (var button in campaignButtonList)
        {
            if (button.campaign == campaign)
            {
                Debug.Log("Centering: " + campaign, button.gameObject);
                button.CenterCampaignButton();
                break;
            }
        }
    }

    protected override void ManualAwake()
    {
        instance = this;
        Saves.LoadSaveOrCreateNew();
        CenterCurrentCampaignButton();
    }

    protected override void ManualStart()
    {
        Music.Play(MusicTrackKind.Map, true);
    }

    protected override void BeforeClose()
    {
        Music.RestorePrevious();
    }

    public static CampaignSelectionScreen GetInstance()
    {
        return instance;
    }

    protected override void ManualOnDestroy()
    {
        // The static reference is cleared only while it still points to this screen.
        if (instance == this)
        {
            instance = null;
        }
    }

    internal void DisableAllButtons()
    {
        foreach (var button in campaignButtonList)
        {
            button.Disable();
        }
    }

    public void StartCampaign(Campaign campaign)
    {
        if (setCampaignAction != null)
        {
            setCampaignAction(campaign);
        }
        else
        {
            ProgressLogic.StartCampaign(campaign);
        }
    }
}
