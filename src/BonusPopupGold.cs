/*
 * Shows the preloaded gold bonus popup for a bonus response. If the prefab is missing, it logs a
 * warning and returns without showing anything or calling onClose.
 */
using System;
using UnityEngine;

public class BonusPopupGold : IngamePopup
{
    public UILabel PopupName;

    public static void ShowPopup(BonusResponse bonusResponse, Action onClose = null)
    {
        if (!PrefabLibrary.PopupExists(typeof(BonusPopupGold)))
        {
            Debug.LogWarning("Popup not found: " + "BonusPopupGold");
            return;
        }

        var bonusPopup = PrefabLibrary.GetPreloadedPopup(typeof(BonusPopupGold)) as BonusPopupGold;
        bonusPopup.SetBonus(bonusResponse);
        bonusPopup.onClose = onClose;
        bonusPopup.StartAnimation();
    }

    public void SetBonus(BonusResponse bonusResponse)
    {
        // The amount plus a gold tag fills the first slot of the localized text.
        PopupName.text = String.Format(Localization.Get("GiftGotGold"), bonusResponse.amount + " [gold]");
    }
}
