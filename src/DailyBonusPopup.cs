/*
 * Shows the daily bonus: the reward amount or item name with its icon, a row of day tiles marking
 * past, current and later days, and either share or close buttons. ShowPopup only queues the
 * display with GuiBase. When the queued call runs, the popup is filled through SetBonus and then
 * animated. SetBonus keeps the response so that a later share can send it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyBonusPopup : IngamePopup
{
    public List<TextureStates> Days;

    public UILabel HeaderLabel;
    public UILabel RewardLabel;

    public GameObject GoldIcon;
    public GameObject RubyIcon;
    public GameObject ArtIcon;

    public GameObject ShareButtons;
    public GameObject CloseButtons;

    private BonusResponse bonus;

    public static void ShowPopup(BonusResponse bonusResponse, Action onCloseAction = null)
    {
        // The popup appears when GuiBase works through its queue, not during this call.
        GuiBase.AddPopupQueue(() => ShowPopupInternal(bonusResponse, onCloseAction));
    }

    private static void ShowPopupInternal(BonusResponse bonusResponse, Action onCloseAction = null)
    {
        if (!PrefabLibrary.PopupExists(typeof(DailyBonusPopup)))
        {
            Debug.LogWarning("Popup not found: " + "DailyBonusPopup");
            return;
        }

        var bonusPopup = PrefabLibrary.GetPreloadedPopup(typeof(DailyBonusPopup)) as DailyBonusPopup;
        bonusPopup.SetBonus(bonusResponse);
        bonusPopup.onClose = onCloseAction;
        bonusPopup.StartAnimation();
    }

    public void ShareAction()
    {
        // The popup is closed before the bonus is shared by hand.
        Close();
        ShareActionAutomatic(false);
    }

    private void ShareActionAutomatic(bool automatic)
    {
        Share.ShareBonus(bonus, automatic);
    }

    internal void SetBonus(BonusResponse newbonus)
    {
        bonus = newbonus;


        // Auto-share fires while the popup is being filled, before it is shown.
        if (Share.AutoShare())
        {
            ShareActionAutomatic(automatic: true);
        }

        // Exactly one of the two button groups is visible.
        if (Share.CanShare())
        {
            NGUITools.SetActive(ShareButtons, true);
            NGUITools.SetActive(CloseButtons, false);
        }
        else
        {
            NGUITools.SetActive(ShareButtons, false);
            NGUITools.SetActive(CloseButtons, true);
        }


        // Only the reward's own icon shows. Any other reward type leaves the label untouched.
        NGUITools.SetActive(RubyIcon, false);
        NGUITools.SetActive(GoldIcon, false);
        NGUITools.SetActive(ArtIcon, false);
        switch (bonus.rewardType)
        {
            case RewardType.RUBIES:
                RewardLabel.text = bonus.amount + " [ruby]";
                NGUITools.SetActive(RubyIcon, true);
                break;
            case RewardType.GOLD:
                RewardLabel.text = bonus.amount + " [gold]";
                NGUITools.SetActive(GoldIcon, true);
                break;
            case RewardType.ITEM:
                RewardLabel.text = Localization.Get(bonus.name);
                NGUITools.SetActive(ArtIcon, true);
                break;
        }

        // The day wraps over the tile count and is written back into the response, so Days must
        // not be empty. Example: with 7 tiles, day 9 becomes 2 and the header shows 3. Tiles 0 and
        // 1 are normal, tile 2 is active, and tiles 3 to 6 are passive.
        bonus.day = bonus.day % Days.Count;
        HeaderLabel.text = String.Format(Localization.Get("DailyCongratsDescrLong"), bonus.day + 1);
        for (int i = 0; i < bonus.day; i++)
        {
            if (Days.Count > i)
                SetNormalDay(Days[i]);
        }

        if (Days.Count > bonus.day)
            SetActiveDay(Days[bonus.day]);
        for (int i = bonus.day + 1; i <= Days.Count; i++)
        {
            if (Days.Count > i)
                SetPassiveDay(Days[i]);
        }
    }

    void SetActiveDay(TextureStates day)
    {
        var child = day.transform;

        // If SetState returns false, the child named Label, when present, is tinted directly
        // instead.
        if (!day.SetState(WidgetState.Active))
        {
            if (child.FindChild("Label") != null)
            {
                var label = child.FindChild("Label").GetComponent<UILabel>();
                label.color = NGUIText.ParseColor("FFFDC3");
                label.effectColor = new Color(1, 0.64f, 0, 0.28f);
            }
        }


    }

    void SetNormalDay(TextureStates day)
    {
        var child = day.transform;

        // Same fallback as for the active tile, using the colours that passive tiles also use.
        if (!day.SetState(WidgetState.Normal))
        {
            if (child.FindChild("Label") != null)
            {
                var label = child.FindChild("Label").GetComponent<UILabel>();
                label.color = NGUIText.ParseColor("C3FFFC");
                label.effectColor = new Color(0, 0.79f, 1, 0.28f);
            }
        }


    }

    void SetPassiveDay(TextureStates day)
    {
        var child = day.transform;

        if (!day.SetState(WidgetState.Passive))
        {
            if (child.FindChild("Label") != null)
            {
                var label = child.FindChild("Label").GetComponent<UILabel>();
                label.color = NGUIText.ParseColor("C3FFFC");
                label.effectColor = new Color(0, 0.79f, 1, 0.28f);
            }
        }
    }
}
