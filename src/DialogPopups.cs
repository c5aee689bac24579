/*
 * A family of in-game popups built on IngamePopup. Most are opened through a static ShowPopup that
 * asks PrefabLibrary whether the prefab exists, takes the preloaded instance, passes it callbacks
 * and data, and then calls StartAnimation. The currency popups work out a ruby amount and ask
 * Integration to convert it. If that fails they open BuyScreenNew; if it works they show a
 * SmallItemPopup reward or run the caller's onConvert, then close. The other popups handle login,
 * tutorial pages, waiting for a ruby purchase, premium and no-ads offers, a timed pre-win notice,
 * quitting a mission and rating the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Exchanges rubies for enough gold to cover a price the player cannot yet afford.
/// </summary>
public class BuyGoldScreenNew : IngamePopup
{
	public GameObject exchangeButton;
	public UILabel rubyCount;
	public UILabel goldCount;
	public UIWidget window;
	public UILabel descr;
	public UILabel ButtonLabel;
	public UISprite ButtonBack;
	
	/// <summary>
	/// When set, the button reads ExchangeRubiesAndBuy and a successful conversion runs this
	/// instead of showing the gold reward popup.
	/// </summary>
	public Action onConvert;
	
	/// <summary>
	/// The number of rubies that will be spent; goldExchange is derived from it and is only used
	/// for the label.
	/// </summary>
	private int rubiesExchange;
	private int goldExchange;
	
	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(BuyGoldScreenNew));
	}

	public static void ShowPopup(int gold = 1, string descrKey = null, Action onClose = null, Action onConvert = null)
	{
		if (PopupExists())
		{
			BuyGoldScreenNew popup = PrefabLibrary.GetPreloadedPopup(typeof(BuyGoldScreenNew)) as BuyGoldScreenNew;
			// This must be assigned before SetGold, because SetGold calls SetRubies and then
			// SetLabels, which reads onConvert to pick the button text.
			popup.onConvert = onConvert;
			popup.SetGold(gold);
			popup.SetDescrKey(descrKey);
			popup.StartAnimation();
			popup.onClose = onClose;
		}
		else
		{
			Debug.Log("BuyGoldScreenNew not found!");
		}
	}

	/// <summary>
	/// The click handler is wired once here; it reads rubiesExchange at click time, so later
	/// SetGold calls still take effect.
	/// </summary>
	protected override void ManualStart()
	{
		InitButtons();
	}

	private void SetLabels()
	{
		rubyCount.text = rubiesExchange + " [ruby]";
		goldCount.text = goldExchange + " [gold]";
		
		if (onConvert == null)
		{
			UIUtils.Localize(ButtonLabel, "ExchangeRubies");
			LabelSizeListener.SetButtonSize(ButtonBack, ButtonLabel, 40, 16);
		}
		else
		{
			UIUtils.Localize(ButtonLabel, "ExchangeRubiesAndBuy");
			LabelSizeListener.SetButtonSize(ButtonBack, ButtonLabel, 40, 16);
		}
	}

	public void SetRubies(int rubies)
	{
		rubiesExchange = rubies;
		// For example, with a ratio of 100, 2 rubies give 200 gold.
		goldExchange = rubiesExchange*RubySetup.RubiesToGoldRatio;
		SetLabels();
	}

	internal void SetDescrKey(string descrKey)
	{
		// Only the emptiness of descrKey is checked; the text shown always comes from the
		// YouNeedMoreGoldDescr2 key.
		if (String.IsNullOrEmpty(descrKey))
		{
			NGUITools.SetActive(descr.gameObject, false);
			window.height = 280;
		}
		else
		{
			NGUITools.SetActive(descr.gameObject, true);
			UIUtils.Localize(descr, "YouNeedMoreGoldDescr2");
			window.height = 500;
		}
	}

	public void SetGold(int goldPrice)
	{
		// The gold still missing, floored at 1 so that at least one ruby is always offered. For
		// example, with a price of 250, 100 gold owned and a ratio of 100, this gives 150, which
		// becomes ceil(1.5) = 2 rubies.
		var gold = Math.Max(1, goldPrice - ProgressLogic.GetCurrentGold());
		// Dividing in float before Ceil rounds up rather than truncating, so the gold received
		// always covers the shortfall.
		SetRubies((int) Mathf.Ceil(gold*1.0f/RubySetup.RubiesToGoldRatio));
	}

	private void InitButtons(Action action = null)
	{
		UIEventListener.Get(exchangeButton).onClick = (go) =>
		{
			if (Integration.ConvertRubies(rubiesExchange))
			{
				if (onConvert == null)
				{
					// The amount shown is recomputed from rubiesExchange and so equals
					// goldExchange; the popup closes only when the reward popup is dismissed.
					SmallItemPopup.ShowPopup("gold-icon", string.Format(Localization.Get("GotGold"), rubiesExchange*RubySetup.RubiesToGoldRatio), () =>
					{
				
						Close();
						if (action != null)
							action();
					});
				}
				else
				{
					// onConvert runs while this popup is still open, and the popup closes
					// afterwards.
					onConvert();
					Close();
					if (action != null)
						action();
				}

			}
			else
			{
				// A failed conversion sends the player to BuyScreenNew.
				BuyScreenNew.ShowPopup(null);
			}
		};
	}
}

/// <summary>
/// Has the same layout and flow as BuyGoldScreenNew, but converts through
/// Integration.ConvertRubiesToStars.
/// </summary>
public class BuyStarsPopup : IngamePopup
{
	public GameObject exchangeButton;
	public UILabel rubyCount;
	public UILabel goldCount;
	public UIWidget window;
	public UILabel descr;
	public UILabel ButtonLabel;
	public UISprite ButtonBack;
	
	public Action onConvert;
	
	private int rubiesExchange;
	private int goldExchange;
	
	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(BuyStarsPopup));
	}

	/// <summary>
	/// Sets no amount: rubiesExchange keeps whatever SetRubies or SetGold last stored, which is 0
	/// until one of them is called.
	/// </summary>
	public static void ShowPopup(Action onClose = null, Action onConvert = null)
	{
		if (PopupExists())
		{
			BuyStarsPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(BuyStarsPopup)) as BuyStarsPopup;
			popup.StartAnimation();
			popup.onClose = onClose;
			// The button text only reflects onConvert at the next SetRubies call, because only
			// SetLabels reads it.
			popup.onConvert = onConvert;
		}
		else
		{
			Debug.Log("BuyScreenNew not found!");
		}
	}

	protected override void ManualStart()
	{
		InitButtons();
	}

	private void SetLabels()
	{
		rubyCount.text = rubiesExchange + " [ruby]";
		goldCount.text = goldExchange + " [gold]";
		
		if (onConvert == null)
		{
			UIUtils.Localize(ButtonLabel, "ExchangeRubies");
			LabelSizeListener.SetButtonSize(ButtonBack, ButtonLabel, 40, 16);
		}
		else
		{
			UIUtils.Localize(ButtonLabel, "ExchangeRubiesAndBuy");
			LabelSizeListener.SetButtonSize(ButtonBack, ButtonLabel, 40, 16);
		}
	}

	public void SetRubies(int rubies)
	{
		rubiesExchange = rubies;
		goldExchange = rubiesExchange*RubySetup.RubiesToGoldRatio;
		SetLabels();
	}

	internal void SetDescrKey(string descrKey)
	{
		if (String.IsNullOrEmpty(descrKey))
		{
			NGUITools.SetActive(descr.gameObject, false);
			window.height = 280;
		}
		else
		{
			NGUITools.SetActive(descr.gameObject, true);
			UIUtils.Localize(descr, "YouNeedMoreGoldDescr2");
			window.height = 500;
		}
	}

	public void SetGold(int goldPrice)
	{
		var gold = Math.Max(1, goldPrice - ProgressLogic.GetCurrentGold());
		SetRubies((int) Mathf.Ceil(gold*1.0f/RubySetup.RubiesToGoldRatio));
	}

	private void InitButtons(Action action = null)
	{
		UIEventListener.Get(exchangeButton).onClick = (go) =>
		{
			if (Integration.ConvertRubiesToStars(rubiesExchange))
			{
				if (onConvert == null)
				{
					SmallItemPopup.ShowPopup("gold-icon", string.Format(Localization.Get("GotGold"), rubiesExchange*RubySetup.RubiesToGoldRatio), () =>
					{
				
						Close();
						if (action != null)
							action();
					});
				}
				else
				{
					onConvert();
					Close();
					if (action != null)
						action();
				}

			}
			else
			{
				BuyScreenNew.ShowPopup(null);
			}
		};
	}
}


/// <summary>
/// Shows a grid of star packs that fade and slide in one after another. Only the even-indexed
/// entries of buyGold get labels, prices and click handlers.
/// </summary>
public class BuyStarsScreenPopup : IngamePopup
{
    public List<GameObject> buyGold;
	public GameObject animButton;

	public Action onConvert;

	/// <summary>
	/// Each item's tweens start delay*i seconds after the first. With four items, the last starts
	/// at 0.3 s and ends at 0.6 s.
	/// </summary>
	private float delay = 0.1f;
	private float animTime = 0.3f;
	private UITweener.Method moveMethod = UITweener.Method.EaseOut;

	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(BuyStarsScreenPopup));
	}

	public static void ShowPopup(Action onClose = null, Action onConvert = null)
	{
		if (PopupExists())
		{
			BuyStarsScreenPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(BuyStarsScreenPopup)) as BuyStarsScreenPopup;
			// Every panel is made transparent before the popup animates in, so the items do not
			// show until their own fade starts.
			popup.Prepare();
			popup.StartAnimation();
			popup.onClose = onClose;
			popup.onConvert = onConvert;
		}
		else
		{
			Debug.Log("BuyStarsScreenPopup not found!");
		}
	}

	private void Prepare()
	{
		foreach (var item in buyGold)
		{
			item.GetComponent<UIPanel>().alpha = 0f;
		}
	}

	protected override void ManualStart()
	{
	    for (int i = 0; i < buyGold.Count; i+= 2)
	    {
	    	GameObject item = buyGold[i];
	        // The exchange rate is looked up with the same index as the item: Key is the number of
	        // stars and Value is the ruby price.
	        KeyValuePair<int, int> price = RubySetup.StarsExchangeRates[i];

	        // Hidden here; InitButtons activates each item again when it animates in.
	        NGUITools.SetActive(item, false);

			// Bonus stars are the stars beyond what the rubies buy at StarToRubyRatio, using
			// integer division. For example, Key 60, Value 100 and ratio 2 give 60 - 50 = 10 bonus
			// and 50 normal.
			var bonusStars = price.Key - price.Value / RubySetup.StarToRubyRatio;
			var normalStars = price.Key;
			if (bonusStars > 0)
			{
				normalStars = price.Key - bonusStars;
			} 
			else
			{
				// With no surplus, such as Key 50, Value 100 and ratio 2 (bonus 0), this shows 49
				// normal plus 1 bonus.
				normalStars += bonusStars - 1;
				bonusStars = 1;
			}

	        var bonusButton = item.transform.FindChild("BonusButton");
	        if (bonusButton != null)
	        {
		        if (bonusStars > 0)
		        	bonusButton.FindChild("BonusLabel").GetComponent<UILabel>().text = "+" + bonusStars + " [star]";
		        else
		        	NGUITools.SetActive(bonusButton.gameObject, false);
			}
			else
			{
				// Without a bonus button, the bonus is folded back into the main count, so the
				// example above shows 50.
				normalStars += bonusStars;
			}

	        item.transform.FindChild("Money").GetComponent<UILabel>().text = normalStars + " [star]";
	        item.transform.FindChild("PriceButton").FindChild("ButtonLabel").GetComponent<UILabel>().text = price.Value + " [ruby]";
	    }

		// Skips wiring clicks when running in the editor outside play mode.
		if (Application.isPlaying || !Application.isEditor)
        {
	        // Clicking animButton replays the staggered entry animation.
	        UIEventListener.Get(animButton).onClick = (a) =>
			{
					InitButtons();
			};
		}
    }

	protected override void AfterStartAnimation()
	{
		InitButtons();
	}

	/// <summary>
	/// Each item has its own UIPanel; all of them are added to the inherited panels collection
	/// before closing.
	/// </summary>
	protected override void BeforeClose()
	{
		foreach (var item in buyGold)
		{
			panels.Add(item.GetComponent<UIPanel>());
		}
	}

	void InitButtons()
    {
		if (Application.isPlaying || !Application.isEditor)
        {
				TweenAlpha lastTween = null;
				int i = 0;
				foreach (var item in buyGold)
				{
					item.GetComponent<UIPanel>().alpha = 0f;
	                NGUITools.SetActive(item, true);
	                // Each item tweens to its current layout position starting from (0,0,-10);
	                // from is overwritten after Begin.
	                var tween = TweenPosition.Begin(item, animTime, item.transform.localPosition);
	                tween.from = new Vector3(0, 0, -10);
	                tween.method = moveMethod;
	                tween.delay = delay*i;

	                var fadeTween = TweenAlpha.Begin(item, animTime, 1f);
	                fadeTween.from = 0;
	                fadeTween.delay = delay * i;
				    lastTween = fadeTween;
	                i++;
	            }
	            // Purchase handlers are attached only when the last fade finishes, so packs cannot
	            // be bought mid-animation. AddActions assigns onClick rather than adding to it, so
	            // replays do not stack handlers.
	            if (lastTween != null)
    		    	EventDelegate.Set(lastTween.onFinished, new EventDelegate.Callback(() => 
				{
					int j = 0;
					AddActions();
					foreach (var item in buyGold)
					{
	                    foreach (UIButton button in item.GetComponents<UIButton>())
	                    {
	                        if (button.tweenTarget.name != "ButtonLabel")
	                        {
	                        }
	                    }
                        j++;
					}
    		    }), true);
            }
    }

	private void AddActions()
	{
	    for (int i = 0; i < buyGold.Count; i+= 2)
	    {
	    	GameObject item = buyGold[i];
		    // Copied into a local on each iteration so every closure keeps its own star count.
		    int starsKey = RubySetup.StarsExchangeRates[i].Key;
	    	UIEventListener.Get(item).onClick = (go) =>
	    	{
		    	BuyStarsForRubies(starsKey);
	    	};
		}
	}

	private void BuyStarsForRubies(int starsKey)
	{
		// The conversion is given the star count, not a ruby amount.
		if (Integration.ConvertRubiestoStarsWithBonus(starsKey))
		{
			if (onConvert == null)
			{
				// Close is passed as the reward popup's callback, so this popup closes when the
				// reward is dismissed.
				SmallItemPopup.ShowPopup("star-icon", string.Format(Localization.Get("GotStars"), starsKey), Close);
			}
			else
			{
				onConvert();
				Close();
			}
		}
		else
		{
			BuyScreenNew.ShowPopup(null);
		}
	}
}

public class LoginPopup : IngamePopup
{
	public LoginButtons loginButtons;

	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(LoginPopup));
	}

	public static void ShowPopup(Action loginAction = null, bool forced = false)
	{
		// When login is unavailable, the caller's action runs at once so its flow continues
		// without the popup.
		if (!forced && !Auth.CanLogin())
		{
			Debug.LogWarning("Cant show login popup - cannot login");
			if(loginAction != null)
				loginAction();
			return;
		}
		if (PopupExists())
		{
			// When Google is the only available login, the full prefab is checked for a Google
			// button; if it has none, this path behaves like the unavailable case.
			if (!forced && Auth.CanLogin() && !Auth.CanLoginWithFacebook() && Auth.CanLoginWithGoogle()){
				LoginPopup prefabPopup = PrefabLibrary.GetPopup(typeof(LoginPopup), true) as LoginPopup;
				if(prefabPopup.loginButtons == null || prefabPopup.loginButtons.googleLoginButton == null)
				{
					Debug.LogWarning("Cant show login popup - cannot login");
					if(loginAction != null)
						loginAction();
					return;
				}
			}
			LoginPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(LoginPopup)) as LoginPopup;
			
			// A forced show installs no callback, so loginButtons.callback keeps any earlier
			// value.
			if(!forced){
				popup.SetOnLogin(loginAction);
			}
			popup.StartAnimation();
		}
		else
		{
			Debug.LogError("No login popup found - closing!");
		}
	}
	
	private void SetOnLogin(Action loginAction)
	{
		// The popup closes and runs loginAction only once Auth.CanLogin() reports false after a
		// login attempt.
		loginButtons.callback = () => {
			if (!Auth.CanLogin())
			{
				Close();
				if (loginAction != null)
				loginAction();
			}
		};
	}
}

public class TutorialPopup : IngamePopup
{
	public ScrollToggleList toggleList;
	public List<GameObject> tutorials;

	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(TutorialPopup));
	}

	public static void ShowPopup(Action onClose = null)
	{
		// Unlike the other popups, this one does not check PopupExists before using the instance.
		TutorialPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(TutorialPopup)) as TutorialPopup;
		popup.onClose = onClose;
		popup.InitTutorials();
		popup.StartAnimation();
	}

	private void InitTutorials()
	{
		toggleList.Add(tutorials);
		// Reaching the end of the toggle list closes the popup.
		toggleList.onFinished = Close;
	}
}

/// <summary>
/// Records the ruby balance when opened. UpdateResources compares the balance against it and, once
/// it has grown, shows the gain and closes.
/// </summary>
public class WaitingRubyPopup : IngamePopup
{
	public UIButton BackToShop;

	private int rubyCount;

	public void SetRubies(int rubies)
	{
		rubyCount = rubies;
	}
	protected override void ManualAwake()
	{
		Debug.LogError("WaitingRubyPopup is used without editing? Ask Hallbrook!");
		// Returning to the shop closes this popup before reopening BuyScreenNew.
		EventDelegate.Set(BackToShop.onClick, new EventDelegate.Callback(() => {
			Close();
			BuyScreenNew.ShowPopup(null);
		}));
	}

	public void UpdateResources()
	{
		int count = Wealth.Get(WealthType.RUBIES);
		// For example, opening with 20 rubies and later holding 120 shows a reward of 100.
		if (count - rubyCount > 0)
		{
			SmallItemPopup.ShowPopup("ruby-icon", String.Format(Localization.Get("GotRubies"), count - rubyCount), null);
			Close();
		}
	}

	/// <summary>
	/// A static reference keeps a second ShowPopup call from opening another instance while this
	/// field is set.
	/// </summary>
	private static WaitingRubyPopup popup;
	public static void ShowPopup(Action onClose = null)
	{
		if (popup == null)
		{
			Debug.Log("ShowWaitingRubyPopup - instantiating");
			popup = PrefabLibrary.GetPreloadedPopup(typeof(WaitingRubyPopup)) as WaitingRubyPopup;
			popup.SetRubies(Wealth.Get(WealthType.RUBIES));
			popup.onClose = onClose;
			popup.StartAnimation();
		}
		else
		{
			Debug.Log("ShowWaitingRubyPopup - already exists");
		}
	}
}


/// <summary>
/// A no-ads offer that reuses PremiumPopup's buttons and SetText.
/// </summary>
public class NoAdsPopup : PremiumPopup
{
	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof (NoAdsPopup));
	}

	public static void ShowPremiumAndAdsPopup()
	{
		NoAdsPopup popup = PrefabLibrary.GetPreloadedPopup(typeof (NoAdsPopup)) as NoAdsPopup;
			
		popup.SetText();
		popup.StartAnimation();
	}

	public static void ShowPopup()
	{
		if (GlobalSetup.ShowPremiumAndAdsPopup() && !Wealth.IsNoAdsAccount())
		{
			// The premium popup is preferred; PremiumPopup.PopupExists is false when VIP is
			// disabled, so NoAdsPopup is the fallback.
			if (PremiumPopup.PopupExists())
			{
				PremiumPopup.ShowPremiumAndAdsPopup();
			}
			else if (PopupExists())
			{
				ShowPremiumAndAdsPopup();
			}
		}
		else
		{
			Debug.Log("Already no ads account or no ads in project!");
		}
	}

}

public class PreWinLevelPopup : IngamePopup
{
    public UILabel livesLabel;
    public UILabel loseTextLabel;

	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(PreWinLevelPopup));
	}

	public static void ShowPopup(Action onClose = null)
	{
		// Without the prefab, onClose runs immediately so the caller still proceeds.
		if (!PopupExists())
		{
			if (onClose != null)
			{
				onClose();
			}
			return;
		}
		PreWinLevelPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(PreWinLevelPopup)) as PreWinLevelPopup;
		popup.SetLivesLeft();
		popup.onClose = onClose;
		popup.CheckPausePopups();
		popup.StartAnimation();
	}

	private void CheckPausePopups()
	{
		// Closes any open pause popup so it does not stay over this one.
		LevelPausePopup.CloseInstance();
	}

	internal void SetLivesLeft()
	{
		// Times are in milliseconds. A normal run with loseTextLabel closes after 2000 + 700 =
		// 2700; a bot run closes after 800 + 700 = 1500.
		int winConditionTime = 700;
		int closeTimeout = 2000;
		if (GlobalSetup.bot)
		{
			closeTimeout = 800;
		}
        
        if (loseTextLabel != null)
        {
            loseTextLabel.text = Localization.Get(The.level.WinCondition.ToString());
            closeTimeout += winConditionTime;
        }
        
        UIUtils.SetTimeout(Close, closeTimeout, "LiveLostAnimationAutoClose", true, false);
	}
}

public class PremiumPopup : IngamePopup
{
    public UIButton PremiumButton;
    public UIButton NoAdsButton;
    public UIButton FreeButton;
    public UILabel PremiumPrice;
    public UILabel NoAdsPrice;
	
	public static bool PopupExists()
	{
		// With VIP disabled this reports false whatever the prefab library holds.
		if (!GlobalSetup.IsVipEnabled())
		{
			return false;
		}
		return PrefabLibrary.PopupExists(typeof (PremiumPopup));
	}
	
	public static void ShowPremiumAndAdsPopup()
	{
		PremiumPopup popup = PrefabLibrary.GetPreloadedPopup(typeof (PremiumPopup)) as PremiumPopup;
		
		popup.SetText();
		popup.StartAnimation();
	}
	
	internal void SetText()
	{
	    // The premium price and button are optional, because the no-ads variant may omit them;
	    // NoAdsPrice, NoAdsButton and FreeButton are used without checks.
	    if (PremiumPrice != null)
	    {
	        PremiumPrice.text = Payments.GetItemPrice(PurchaseKind.premium_account);
	    }
        NoAdsPrice.text = Payments.GetItemPrice(PurchaseKind.no_ads);
        
        if (PremiumButton != null)
        {
        	// EventDelegate.Set replaces earlier handlers, so calling SetText again does not stack
        	// purchases.
        	EventDelegate.Set(PremiumButton.onClick, new EventDelegate.Callback(() => 
			{
				Payments.Purchase(PurchaseKind.premium_account);
				Close();
			}));

        }
	    EventDelegate.Set(NoAdsButton.onClick, new EventDelegate.Callback(() => 
		{
			Payments.Purchase(PurchaseKind.no_ads);
			Close();
		}));

		EventDelegate.Set(FreeButton.onClick, new EventDelegate.Callback(() => 
		{
			Close();
			ShowAd();
		}));

		// The ad is preloaded when the popup opens so the free option can show it soon after.
		if (VascoHelper.ShowAdsNow())
		{
	    	VascoHelper.PreloadFullScreenAd();
		}
	}

	private void ShowAd()
	{
	    if (VascoHelper.ShowAdsNow())
	    {
	        Debug.Log("FullScreenAd");
			VascoHelper.ShowFullscreenAd(5f);
	    }

	}
}

public class QuitMissionPopup : IngamePopup
{
	public UILabel text;
    public UI2DSprite unitTexture;

    public WinConditionPanel winConditionPanel;
	private LevelConfig currentLevel;

	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(QuitMissionPopup));
	}
	
	public static void ShowPopup(LevelConfig level)
	{
		// Without the prefab, quitting falls back to an immediate manual loss that then quits, or
		// to a direct quit when no game logic exists.
		if (PopupExists())
		{
			QuitMissionPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(QuitMissionPopup)) as QuitMissionPopup;
			// The level must be stored before SetText, which reads currentLevel.
			popup.SetLevelConfig(level);
			popup.SetText();
			popup.StartAnimation();
		} else if (The.gameLogic != null)
		{
			The.gameLogic.Lose(LostCondition.ManualLost, ScenesLogic.QuitGame);
		} else
		{
			ScenesLogic.QuitGame();
		}
	}

	private void SetLevelConfig(LevelConfig level)
	{
		currentLevel = level;
		if (winConditionPanel != null)
		{
			winConditionPanel.SetCurrentLevel(currentLevel);
		}
	}

	public void EndGame()
	{
		Close();
		// A manual loss is recorded first; the quit or replay then runs as that loss's callback.
		The.gameLogic.Lose(LostCondition.ManualLost, ScenesLogic.QuitGame);
	}

	public void RestartGame()
	{
		Close();
		The.gameLogic.Lose(LostCondition.ManualLost, ()=>{ScenesLogic.Replay();});
	}
	
	public void SetText()
	{
		if (text != null)
		{
			text.text = currentLevel.GetShortTargetText();
		}

		if (unitTexture != null && currentLevel != null)
		{
			var monster = Races.RaceMonster(currentLevel.GetRace());
			SetUnitTexture(unitTexture, monster);
		}
	}
	
	public void SetUnitTexture(UI2DSprite unitTexture, MonsterKind unitMonsterKind)
	{
		// The monster kind is passed by ref, so SetTexture may change it.
		VersusImages.SetTexture(unitTexture, ref unitMonsterKind, VersusImageKind.Small);
		var tween = unitTexture.GetComponent<TweenPosition>();
		if (tween != null)
		{
			// Resetting the factor makes the slide replay from its start on every show.
			tween.tweenFactor = 0f;
			tween.PlayForward();
			tween.enabled = true;
		}
	}
}

public class RateGamePopup : IngamePopup
{
	public UILabel Header;

	public UIButton YesButton;
	public UILabel YesLabel;
	internal Action YesAction;
	
	public UIButton NoButton;
	public UILabel NoLabel;
	internal Action NoAction;

	public UILabel CloseLabel;
	internal Action CloseAction;


	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(RateGamePopup));
	}
	
	public static void ShowPopup(Action onClose = null)
	{
		// Fills the popup with the default localized header and button texts.
		ShowPopup(Localization.Get("RateGameSuggestion"), Localization.Get("RateYes"), Localization.Get("RateNo"), Localization.Get("RateLater"), onClose);
	}
	
	private static void NotRate()
    {
        Debug.Log("Don't want to rate!");
        // Declining stores rated = 1 in PlayerPrefs, the same flag RateNow sets.
        PlayerPrefs.SetInt("rated", 1);
    }
	
    private static void RateNow()
    {
        Debug.Log("Rated!" + The.config.bundleID);
        try
        {
    	    // Opens the store page through the market scheme; if that throws, it falls back to the
    	    // web store page through Utils.OpenURL.
    	    Application.OpenURL("market://details?id=" + The.config.bundleID);
        }
        catch
        {
    	    Utils.OpenURL("https://play.google.com/store/apps/details?id=" + The.config.bundleID);
        }
        PlayerPrefs.SetInt("rated", 1);
    }
	
	public static void ShowPopup(string headerText, string yesText, string noText, string cancelText, Action onClose = null)
	{
		Debug.Log("Calling rate popup with text:" + headerText);
		if (PrefabLibrary.PopupExists(typeof(RateGamePopup)))
		{
			RateGamePopup popup = PrefabLibrary.GetPreloadedPopup(typeof(RateGamePopup)) as RateGamePopup;
			popup.onClose = onClose;
            popup.Init(headerText, yesText, noText, cancelText);
			popup.StartAnimation();
		}
		else
		{
			Debug.LogError("Rate popup not found!");
		}
	}

    public void Init(string headerText, string yesText, string noText, string closeText)
    {
        Header.text = headerText;
        YesLabel.text = yesText;
        NoLabel.text = noText;
        CloseLabel.text = closeText;
    }
	
	protected override void ManualStart()
	{
		// Yes and No both record the choice and then cancel the popup; the close label gets no
		// handler here.
		EventDelegate.Set(NoButton.onClick, new EventDelegate.Callback(() => 
		{
			NotRate();
			Cancel();
		}));

		EventDelegate.Set(YesButton.onClick, new EventDelegate.Callback(() => 
		{
			RateNow();
			Cancel();
		}));
	}
}
