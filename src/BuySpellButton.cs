/*
 * Shows one booster spell with its owned count, and lets the player buy a pack or cast one.
 * InitButton stores the close callback, takes the current level for the unit picture and fills
 * every label through SetSpellKind. The private Close also calls SetSpellKind to refresh counts
 * after a purchase or cast. Buying tries rubies first, then a free grant in the tutorial, then a
 * store purchase.
 */
using System;
using UnityEngine;

public class BuySpellButton : MonoBehaviour
{
    private const bool InstantCast = true;
    private const bool CastDialogAfterBuy = false;
    public UILabel spellName;
    public UILabel spellDescr;
    public UISprite spellIcon;
    public UILabel spellCount;
    public UILabel spellCountSmall;
    public UIButton spellUseButton;
    public UIButton spellBuyButton;
    public UILabel spellBuyLabel;
    public UILabel spellBuyLabelPrice;
    private SpellKind spellKind;
    public UI2DSprite unitTexture;
    private LevelConfig currentLevel;
    private Action onClose;
    public void InitButton(SpellKind spellKind, Action onClose)
    {
        this.onClose = onClose;
        this.SetLevel(The.level);
        this.SetSpellKind(spellKind);
    }

    private void SetLevel(LevelConfig levelConfig)
    {
        this.currentLevel = levelConfig;
        // Without a level or a texture slot, the unit picture is left unchanged.
        if (this.unitTexture != null && this.currentLevel != null)
        {
            MonsterKind unitMonsterKind = Races.RaceMonster(this.currentLevel.GetRace());
            this.SetUnitTexture(this.unitTexture, unitMonsterKind);
        }
    }

    private void SetUnitTexture(UI2DSprite unitTexture, MonsterKind unitMonsterKind)
    {
        VersusImages.SetTexture(unitTexture, ref unitMonsterKind, VersusImageKind.Small);
        TweenPosition tweenPosition = unitTexture.GetComponent<TweenPosition>();
        if (tweenPosition != null)
        {
            // Rewinding to factor 0 before playing restarts the slide each time the button is set
            // up.
            tweenPosition.tweenFactor = 0f;
            tweenPosition.PlayForward();
            tweenPosition.enabled = true;
        }
    }

    /// <summary>
    /// Only refreshes the labels; closing the popup is done by ClosePopup.
    /// </summary>
    private void Close()
    {
        this.SetSpellKind(this.spellKind);
    }

    private void ClosePopup()
    {
        if (this.onClose != null)
        {
            this.onClose();
        }
    }

    public void Buy()
    {
        // When Consume returns true for the pack price, the pack count is granted and the labels
        // are refreshed.
        if (Wealth.Consume(WealthType.RUBIES, RubySetup.GetBoosterPrice(this.spellKind), TransactionType.ConvertRubies))
        {
            GlobalLogic.BuyBooster(this.spellKind, RubySetup.GetBoosterCount(this.spellKind));
            this.Close();
            return;
        }

        // Reached only when the rubies could not be taken; the tutorial then grants the pack for
        // free.
        if (The.gameKind == GameKind.TUTORIAL)
        {
            GlobalLogic.BuyBooster(this.spellKind, RubySetup.GetBoosterCount(this.spellKind));
            this.Close();
            return;
        }
        PurchaseKind itemType;
        // Otherwise a store item is bought directly when RubySetup names one, else the full buy
        // screen opens.
        if (RubySetup.UseFastPurchase(this.spellKind, out itemType))
        {
            Payments.Purchase(itemType);
        }
        else
        {
            BuyScreenNew.ShowPopup(null);
        }
    }

    public void CastBooster()
    {
        The.gameLogic.CastBooster(this.spellKind);
        // Counts are refreshed before the popup is closed.
        this.Close();
        this.ClosePopup();
    }

    private void SetSpellKind(SpellKind newSpellKind)
    {
        this.spellKind = newSpellKind;
        // The sprite name joins Booster with the enum name, so the atlas needs a sprite for each
        // kind.
        this.spellIcon.spriteName = "Booster" + this.spellKind;
        this.spellIcon.MakePixelPerfect();
        this.spellName.text = LanguageUtils.GetUnits(1, this.spellKind.ToString(), null);
        if (this.spellDescr != null)
        {
            UIUtils.Localize(this.spellDescr, this.spellKind + "Descr");
        }
        int boosterCount = GlobalLogic.GetBoosterCount(this.spellKind);
        this.spellCountSmall.text = boosterCount.ToString();
        this.spellCount.text = string.Format(Localization.Get("YouHaveSpellCount"), boosterCount, LanguageUtils.GetUnits(boosterCount, this.spellKind.ToString(), null));
        // The use button appears only while at least one booster is owned; the buy button is
        // always shown.
        if (boosterCount > 0)
        {
            NGUITools.SetActive(this.spellUseButton.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(this.spellUseButton.gameObject, false);
        }
        NGUITools.SetActive(this.spellBuyButton.gameObject, true);
        int packCount = RubySetup.GetBoosterCount(newSpellKind);
        int boosterPrice = RubySetup.GetBoosterPrice(newSpellKind);
        // Pack size and price come from the new kind, for the buy label and, when present, the
        // separate price label.
        this.spellBuyLabel.text = string.Format(Localization.Get("BuySpellCountPrice"), packCount, boosterPrice + " [ruby]");
        if (this.spellBuyLabelPrice != null)
        {
            this.spellBuyLabelPrice.text = boosterPrice + " [ruby]";
        }
    }
}
