/*
 * Exercises the shop popups end to end: each test starts the game with a chosen ruby balance,
 * opens a popup through its static ShowPopup, steps time with Run, clicks objects by name and then
 * checks labels, the wallet and progress. The store answers purchases unpaid unless Store.PayNext
 * is called first. A real-money click therefore only records a request in Store.Requests and leads
 * to the payment error popup, leaving the wallet as it was. Ruby-priced items take their price
 * from Wealth and give gold, stars or boosters, and when the wallet is short the flow opens the
 * ruby shop instead.
 */
using System.Collections.Generic;
using System.Linq;
using Services;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	/// <summary>
	/// The map's start, once the day's bonus has landed, with the given rubies in the wallet.
	/// </summary>
	private void StartWithRubies(int rubies)
	{
		StartGame();
		Run(1);
		// The rubies are added after the bonus frame so tests can assert exact balances; S1 reads
		// exactly the added 20 back, so the start itself holds no rubies.
		Wealth.Add(WealthType.RUBIES, rubies);
	}

	private T Popup<T>() where T : Component
	{
		// This relies on each popup's game object being named after its component type, as with
		// BuyGoldScreenNew and ConfirmPopup below.
		return Find(typeof(T).Name).GetComponent<T>();
	}

	private string SmallItemText()
	{
		return Popup<SmallItemPopup>().PopupName.text;
	}

	private string Label(string popup, string path)
	{
		// The path is relative to the named popup object, for example "PriceButton/ButtonLabel"
		// under "MediumPack".
		return Find(popup).transform.Find(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void S1_ShopListsThePacksAndTheStoreAnswersUnpaid()
	{
		StartWithRubies(20);
		BuyScreenNew.ShowPopup();
		Run(1);
		// The button list lives on the shared payment window that ShowPopup fills, not on the
		// popup object itself.
		List<BuyScreenButton> buttons = GuiBase.paymentWindow.buyRubyButtonList;
		Assert.Equal(5, buttons.Count);
		Assert.All(buttons, button => Assert.True(button.gameObject.activeInHierarchy));
		Assert.Equal("100 [ruby]", buttons[1].productLabel.text);
		Assert.Equal("+10 [ruby]", buttons[1].bonusLabel.text);
		Assert.Equal("1.99", buttons[1].priceLabel.text);
		Assert.Equal("currency-usd", buttons[1].paymentIcon.spriteName);
		Assert.False(buttons[0].bonusLabel.gameObject.activeSelf);
		// Each array has one entry per button in list order: the second pack carries the blue
		// ribbon, the fourth the additional one and the fifth the red one, and only the last two
		// show an additional bonus label.
		Assert.Equal(new[] { false, true, false, false, false }, buttons.Select(b => b.dialogBlue.activeSelf));
		Assert.Equal(new[] { false, false, false, true, false }, buttons.Select(b => b.dialogAdditional.activeSelf));
		Assert.Equal(new[] { false, false, false, false, true }, buttons.Select(b => b.dialogRed.activeSelf));
		Assert.Equal(new[] { false, false, false, true, true }, buttons.Select(b => b.additionalBonusLabel.gameObject.activeSelf));
		// Without Store.PayNext the store answers this "rubies_100" request unpaid, so the error
		// popup replaces the shop and the wallet stays at 20.
		Host.Click(buttons[1].gameObject);
		Run(1);
		Assert.Equal(new[] { "rubies_100" }, Store.Requests);
		Assert.NotNull(Find("PaymentErrorPopup"));
		Assert.Null(Find("BuyScreenNew"));
		Assert.Equal(20, Wealth.Get(WealthType.RUBIES));
		// Only the listed packs get a button.
		((BuyScreenNew)PrefabLibrary.GetPopup(typeof(BuyScreenNew), true)).availableIndexes = new List<int> { 2, 4 };
		// The list is read straight after ShowPopup with no frame in between. Indexes 2 and 4 come
		// out as the 100 and 600 packs, so index 2 here is the same pack as buttons[1] of the full
		// list.
		BuyScreenNew.ShowPopup();
		Assert.Equal(new[] { "100 [ruby]", "600 [ruby]" }, GuiBase.paymentWindow.buyRubyButtonList.Select(b => b.productLabel.text));
		AssertNoErrors();
	}

	[Fact]
	public void S1_WithRealMoneyOffTheBalanceShowsInstead()
	{
		StartWithRubies(20);
		// With real-money purchases off in the partner config, ShowPopup opens a ConfirmPopup that
		// states the balance instead of the shop.
		PartnerSetup.currentPartnerConfig.realMoneyPurchaseDisabled = true;
		BuyScreenNew.ShowPopup();
		Run(1);
		Assert.Null(Find("BuyScreenNew"));
		Assert.Equal("Complete missions to earn rubies! You have 20 [ruby]", Popup<ConfirmPopup>().Header.text);
		AssertNoErrors();
	}

	[Fact]
	public void S2_RubiesForTheMissingGoldOrTheShop()
	{
		StartWithRubies(20);
		int gold = ProgressLogic.GetCurrentGold();
		// The price is 151 gold above what the player holds. At 10 gold per ruby (16 rubies for
		// 160 gold), 151 rounds up to 16 rubies, and the whole rubies buy 160 gold rather than
		// 151.
		BuyGoldScreenNew.ShowPopup(gold + 151);
		Run(1);
		BuyGoldScreenNew popup = Popup<BuyGoldScreenNew>();
		Assert.Equal("16 [ruby]", popup.rubyCount.text);
		Assert.Equal("160 [gold]", popup.goldCount.text);
		// A price that the gold already covers still offers one ruby's worth.
		popup.SetGold(gold);
		Assert.Equal("1 [ruby]", popup.rubyCount.text);
		popup.SetGold(gold + 151);
		// The exchange spends the 16 rubies (20 to 4) and credits all 160 gold.
		Click("exchangeButton");
		Run(1);
		Assert.Equal(4, Wealth.Get(WealthType.RUBIES));
		Assert.Equal(gold + 160, ProgressLogic.GetCurrentGold());
		Assert.Equal("You got 160 gold!", SmallItemText());
		Click("CloseButton");
		Run(1);
		Assert.Null(Find("BuyGoldScreenNew"));
		BuyGoldScreenNew.ShowPopup(ProgressLogic.GetCurrentGold() + 151);
		Run(1);
		// Only 4 rubies remain against the 16 needed, so the exchange opens the ruby shop and
		// leaves both balances unchanged.
		Click("exchangeButton");
		Run(1);
		Assert.NotNull(Find("BuyScreenNew"));
		Assert.Equal(4, Wealth.Get(WealthType.RUBIES));
		Assert.Equal(gold + 160, ProgressLogic.GetCurrentGold());
		AssertNoErrors();
	}

	[Fact]
	public void S2_GoldPacksForRubies()
	{
		StartWithRubies(60);
		int gold = ProgressLogic.GetCurrentGold();
		BuyGoldBigScreenNew.ShowPopup();
		Run(2);
		// The medium pack's 550 gold includes the +50 bonus and costs 50 rubies, taking the wallet
		// from 60 to 10.
		Assert.Equal("550 [gold]", Label("MediumPack", "Money"));
		Assert.Equal("+50 [gold]", Label("MediumPack", "BonusButton/BonusLabel"));
		Assert.Equal("50 [ruby]", Label("MediumPack", "PriceButton/ButtonLabel"));
		Click("MediumPack");
		Run(1);
		Assert.Equal(10, Wealth.Get(WealthType.RUBIES));
		Assert.Equal(gold + 550, ProgressLogic.GetCurrentGold());
		Assert.Equal("You got 550 gold!", SmallItemText());
		Click("CloseButton");
		Run(1);
		Assert.Null(Find("BuyGoldBigScreenNew"));
		BuyGoldBigScreenNew.ShowPopup();
		Run(2);
		// The 10 rubies left do not cover the big pack, so the ruby shop opens and the gold stays
		// as it was.
		Click("BigPack");
		Run(1);
		Assert.NotNull(Find("BuyScreenNew"));
		Assert.Equal(gold + 550, ProgressLogic.GetCurrentGold());
		AssertNoErrors();
	}

	[Fact]
	public void S3_RubiesForStars()
	{
		StartWithRubies(120);
		int stars = ProgressLogic.GetTotalStars();
		BuyStarsScreenPopup.ShowPopup();
		Run(2);
		// The small pack's 10 stars plus the +2 bonus give 12 stars for 100 rubies, taking the
		// wallet from 120 to 20.
		Assert.Equal("10 [star]", Label("SmallStars", "Money"));
		Assert.Equal("+2 [star]", Label("SmallStars", "BonusButton/BonusLabel"));
		Assert.Equal("100 [ruby]", Label("SmallStars", "PriceButton/ButtonLabel"));
		Click("SmallStars");
		Run(1);
		Assert.Equal(20, Wealth.Get(WealthType.RUBIES));
		Assert.Equal(stars + 12, ProgressLogic.GetTotalStars());
		Assert.Equal("You got 12 stars!", SmallItemText());
		Click("CloseButton");
		Run(1);
		BuyStarsPopup.ShowPopup();
		Run(1);
		// The exchange popup spends the last 20 rubies, which buy 2 stars, so the total becomes
		// the starting stars + 12 + 2.
		Popup<BuyStarsPopup>().SetRubies(20);
		Click("exchangeButton");
		Run(1);
		Assert.Equal(0, Wealth.Get(WealthType.RUBIES));
		Assert.Equal(stars + 14, ProgressLogic.GetTotalStars());
		AssertNoErrors();
	}

	[Fact]
	public void S4_BoosterBoughtForRubiesIsCountedAndCast()
	{
		StartWithRubies(45);
		// The level is chosen before the Game scene loads, and Run(3.5f) lets the level start
		// before any popup opens.
		The.level = CampaignConfig.GetCampaign(Campaign.Meadow).Levels[0];
		LoadScene("Game");
		Run(3.5f);
		BuySpellPopup.ShowPopup(SpellKind.Hammer);
		Run(1);
		BuySpellPopup popup = Popup<BuySpellPopup>();
		Assert.Equal("Pack: 3 Hammers", popup.spellCount.text);
		Assert.Equal("Buy for 20 [ruby]", popup.spellBuy.text);
		// The 3-Hammer pack costs 20 rubies (45 to 25). Buying it also arms one Hammer at once, so
		// the count reads 2 and CustomTouch is set for the next tap.
		Click("BuyButton");
		Run(1);
		Assert.Null(Find("BuySpellPopup"));
		Assert.Equal(25, Wealth.Get(WealthType.RUBIES));
		Assert.Equal(2, GlobalLogic.GetBoosterCount(SpellKind.Hammer));
		Assert.NotNull(The.gameLogic.CustomTouch);
		CandyObject target = The.gameLogic.GetCell(3, 3).candy;
		// The armed Hammer takes the tap on cell (3, 3) and kills the candy that stood there.
		Tap(3, 3);
		Assert.True(target.killed);

		SpellPopup.ShowPopup(SpellKind.Hammer);
		Run(1);
		BuySpellButton row = Popup<SpellPopup>().spellButton;
		Assert.Equal("You have 2 Hammers", row.spellCount.text);
		// This buy updates the row's label with no frame in between: 20 rubies more (25 to 5) and
		// 3 more Hammers (2 to 5).
		Click("spellBuyButton");
		Assert.Equal(5, Wealth.Get(WealthType.RUBIES));
		Assert.Equal("You have 5 Hammers", row.spellCount.text);
		// Using a Hammer closes the popup, takes one from the count (5 to 4) and arms CustomTouch
		// again.
		Click("spellUseButton");
		Run(1);
		Assert.Null(Find("SpellPopup"));
		Assert.Equal(4, GlobalLogic.GetBoosterCount(SpellKind.Hammer));
		Assert.NotNull(The.gameLogic.CustomTouch);
		AssertNoErrors();
	}

	[Fact]
	public void S5_WaitingRubyPopupClosesWhenRubiesArrive()
	{
		StartGame();
		NotEnoughGoldPopup.ShowPopup();
		Run(1);
		Click("CloseButton");
		Run(1);
		Assert.Null(Find("NotEnoughGoldPopup"));
		WaitingRubyPopup.ShowPopup();
		Run(1);
		Assert.NotNull(Find("WaitingRubyPopup"));
		// PayNext makes the next store request succeed, so the 100-ruby pack credits 110 rubies,
		// its 100 plus the +10 bonus shown in S1, and the waiting popup closes.
		Store.PayNext();
		Payments.Purchase(PurchaseKind.rubies_100);
		Run(1);
		Assert.Null(Find("WaitingRubyPopup"));
		Assert.Equal(110, Wealth.Get(WealthType.RUBIES));
		Assert.Equal("You got 110 rubies!", SmallItemText());
		// Instead of AssertNoErrors, the only errors allowed here are those about the waiting
		// popup.
		Assert.All(PlayerLoop.Errors, error => Assert.Contains("WaitingRubyPopup is used without editing", error));
	}

	[Fact]
	public void S5_PremiumOfferAsksTheStoreOrShowsAnAd()
	{
		StartGame();
		NoAdsPopup.ShowPopup();
		Run(1);
		PremiumPopup popup = Popup<PremiumPopup>();
		Assert.Equal("4.99", popup.PremiumPrice.text);
		Assert.Equal("2.99", popup.NoAdsPrice.text);
		// The free option shows a fullscreen ad, which appears in Analytics.Calls as "FullscreenAd
		// 5".
		Click("FreeButton");
		Run(1);
		Assert.Contains("FullscreenAd 5", Analytics.Calls);
		NoAdsPopup.ShowPopup();
		Run(1);
		// The no-ads purchase is answered unpaid, so the account keeps its ads and the error popup
		// shows.
		Click("NoAdsButton");
		Run(1);
		Assert.Equal(new[] { "no_ads" }, Store.Requests);
		Assert.NotNull(Find("PaymentErrorPopup"));
		Assert.False(Wealth.IsNoAdsAccount());
		Assert.True(VascoHelper.ShowAdsNow());
		AssertNoErrors();
	}
}
