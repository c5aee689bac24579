/*
 * Offers a booster spell for rubies. SetSpellKind fills the icon, name, description, count and
 * price for the chosen kind, and Buy pays for and grants it. When rubies run short, Buy starts a
 * fast purchase or opens the ruby shop instead, and this popup stays open.
 */
using System;
using UnityEngine;

public class BuySpellPopup : IngamePopup
{
    public UILabel spellName;
    public UILabel spellDescr;
    public UISprite spellIcon;
    public UILabel spellCount;
    public UILabel spellBuy;
    private SpellKind spellKind;

    internal bool castDialogAfterBuy;

    public static void ShowPopup(SpellKind spellKind, bool castDialogAfterBuy = true, Action onClose = null)
    {
        var buySpell = PrefabLibrary.GetPreloadedPopup(typeof(BuySpellPopup)) as BuySpellPopup;
        buySpell.SetSpellKind(spellKind);
        buySpell.onClose = onClose;
        buySpell.castDialogAfterBuy = castDialogAfterBuy;
        buySpell.StartAnimation();
    }

    public void Buy()
    {
        bool skip = true;

        // On success, the booster count from RubySetup is granted. With castDialogAfterBuy, the
        // popup closes and the booster is cast at once; otherwise it only closes.
        if (Wealth.Consume(WealthType.RUBIES, RubySetup.GetBoosterPrice(spellKind), TransactionType.ConvertRubies))
        {
            GlobalLogic.BuyBooster(spellKind, RubySetup.GetBoosterCount(spellKind));
            if (castDialogAfterBuy)
            {
                if (skip)
                {
                    Close();
                    The.gameLogic.CastBooster(spellKind);
                }
                else
                {
                    SpellPopup.ShowPopup(spellKind, () => this.Close(), false, false, true);
                }
            }
            else
            {
                Close();
            }

            return;
        }

        // For the XMAS2015 game kind, the booster is granted the same way even though no rubies
        // were consumed.
        if (The.gameKind == GameKind.XMAS2015)
        {
            GlobalLogic.BuyBooster(spellKind, RubySetup.GetBoosterCount(spellKind));
            if (castDialogAfterBuy)
            {
                if (skip)
                {
                    Close();
                    The.gameLogic.CastBooster(spellKind);
                }
                else
                {
                    SpellPopup.ShowPopup(spellKind, () => this.Close(), false, false, true);
                }
            }
            else
            {
                Close();
            }
            
            return;
        }


        PurchaseKind pKind;
        // If RubySetup names a pack for a fast purchase, that pack is bought directly; otherwise
        // the full ruby shop opens.
        if (RubySetup.UseFastPurchase(spellKind, out pKind))
        {
            Payments.Purchase(pKind);
        }
        else
        {
            BuyScreenNew.ShowPopup(null);
        }
        return;

    }

    public void SetSpellKind(SpellKind newSpellKind)
    {
        spellKind = newSpellKind;
    

        // The sprite name is "Booster" followed by the kind's name, so each kind needs a matching
        // sprite.
        spellIcon.spriteName = "Booster" + spellKind;
        spellIcon.MakePixelPerfect();

        spellName.text = LanguageUtils.GetUnits(1, spellKind.ToString());
        UIUtils.Localize(spellDescr, spellKind + "Descr");

        var count = RubySetup.GetBoosterCount(spellKind);
        spellCount.text = string.Format(Localization.Get("BuySpellCount"), count, LanguageUtils.GetUnits(count, spellKind.ToString()));

        var price = RubySetup.GetBoosterPrice(spellKind);

        // The price plus a ruby tag fills the first slot, and the second slot gets an empty
        // string.
        spellBuy.text = String.Format(Localization.Get("BuySpellPrice"), price + " [ruby]", string.Empty);
    }
}
