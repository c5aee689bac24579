/*
 * Shows the preloaded ruby bonus popup for a bonus response. If the prefab is missing, it logs a
 * warning and returns without showing anything or calling onClose.
 */
using System;
using UnityEngine;

public class BonusPopupRuby : IngamePopup
{
    public UILabel PopupName;

    public static void ShowPopup(BonusResponse bonusResponse, Action onClose = null)
    {
        if (!PrefabLibrary.PopupExists(typeof(BonusPopupRuby)))
        {
            Debug.LogWarning("Popup not found: " + "BonusPopupRuby");
            return;
        }

        var bonusPopup = PrefabLibrary.GetPreloadedPopup(typeof(BonusPopupRuby)) as BonusPopupRuby;
        bonusPopup.SetBonus(bonusResponse);
        bonusPopup.onClose = onClose;
        bonusPopup.StartAnimation();
    }

    public void SetBonus(BonusResponse bonusResponse)
    {
        // The amount plus a ruby tag fills the first slot of the localized text.
        PopupName.text = String.Format(Localization.Get("GiftGotRuby"), bonusResponse.amount + " [ruby]");
    }
}
