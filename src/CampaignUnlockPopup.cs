/*
 * Explains why a campaign is locked and offers ways to meet its unlock requirements: rubies,
 * friends, stars, or buying an unlocker artifact. ShowPopup opens it only when the campaign's
 * requirements are not met, or when forced. It fills the panel texts through SetCampaign, stores
 * the callbacks, and wires the buttons before animating. Most actions end in ClosePopupAndRecheck,
 * which cancels the popup and then runs onCheckBuy so the caller can evaluate the unlock again.
 * The ruby button instead reopens the shop with UpdateRubiesAndFriends as its callback, which
 * refreshes the texts or closes and rechecks once requirements are no longer unmet.
 */
using System;
using UnityEngine;

public class CampaignUnlockPopup : IngamePopup
{
	public UILabel PopupName;
	public UILabel PopupDescr;
	
	public UIButton RubyButton;
	public UIButton VipButton;
	public UIButton StarsButton;
	public UIButton InviteFriendsButton;
	public UIButton BuyCampaignButton;
	
	public UILabel vipButtonLabel;
	
	public UILabel friendsPanelName;
	public UILabel friendsPanelDescr;
	
	public UILabel rubyPanelName;
	public UILabel rubyPanelDescr;
	
	public UILabel starPanelName;
	public UILabel starPanelDescr;
	
	public UILabel buyCampaignsDescr;
	
	private Campaign currentCampaign;
	private LevelRequirements levelRequirements;
	
	public UI2DSprite unitTexture;
	
	private Action onCheckBuy;
	
	/// <summary>
	/// Runs after the shop closes. It uses the campaign's config without the existence checks that
	/// SetCampaign makes, so it expects that config to be present.
	/// </summary>
	private void UpdateRubiesAndFriends()
	{
		Debug.Log(ProgressLogic.GetCampaignUnlockState(currentCampaign)); 
		if (ProgressLogic.GetCampaignUnlockState(currentCampaign) == UnlockState.RequirementsNotMet)
		{
			LevelRequirements levelRequirements = CampaignConfig.GetCampaign(currentCampaign).levelRequirements;
			
			if (levelRequirements.IsRuby())
			{
				rubyPanelName.text = string.Format(Localization.Get("rubyPanelName"), Wealth.Get(WealthType.RUBIES), levelRequirements.GetRuby());
				rubyPanelDescr.text = string.Format(Localization.Get("rubyPanelDescr"), levelRequirements.GetRuby());
			}
			
			if (levelRequirements.IsFriends())
			{
				friendsPanelName.text = string.Format(Localization.Get("friendsPanelName"), Friends.GetFriendsCount(), levelRequirements.GetFriends());
				friendsPanelDescr.text = string.Format(Localization.Get("friendsPanelDescr"), levelRequirements.GetFriends());
			}
			
			Debug.Log(levelRequirements.IsStars());
			if (levelRequirements.IsStars())
			{
				starPanelName.text = string.Format(Localization.Get("starsPanelName"), ProgressLogic.GetTotalStars(), levelRequirements.GetStars());
				starPanelDescr.text = string.Format(Localization.Get("starsPanelDescr"), levelRequirements.GetStars());
			}
		}
		else
		{
			ClosePopupAndRecheck();
		}
	}
	
	/// <summary>
	/// Cancel runs before onCheckBuy, so any popup the callback opens appears after this one has
	/// been dismissed.
	/// </summary>
	private void ClosePopupAndRecheck()
	{
		Cancel();
		
		if (onCheckBuy != null)
		{
			onCheckBuy();
		}
	}
	
	internal void SetCampaign(Campaign campaign)
	{
		currentCampaign = campaign;
		
		// LevelRequirementsNone is the default when the campaign is missing from CampaignSetup or
		// its config is null, so the Is* checks below still work and the panels and the unit are
		// left unchanged.
		levelRequirements = new LevelRequirementsNone();
		if (!CampaignSetup.Campaigns.ContainsKey(currentCampaign))
		{
			Debug.LogError("CampaignSetup not contains:" + currentCampaign);
		}
		else
		{
			CampaignConfig campaignConfig = CampaignConfig.GetCampaign(currentCampaign);
			if (campaignConfig == null)
			{
				Debug.LogError("campaignConfig is null");
			}
			else
			{
				levelRequirements = CampaignConfig.GetCampaign(currentCampaign).levelRequirements;
			}
		}
		
		// Each panel's text is written only for the requirement kinds the campaign has. Name texts
		// show the current value against the target, for example owned rubies against required
		// rubies.
		if (levelRequirements.IsRuby())
		{
			rubyPanelName.text = string.Format(Localization.Get("rubyPanelName"), Wealth.Get(WealthType.RUBIES), levelRequirements.GetRuby());
			rubyPanelDescr.text = string.Format(Localization.Get("rubyPanelDescr"), levelRequirements.GetRuby());
		}
		if (levelRequirements.IsFriends())
		{
			friendsPanelName.text = string.Format(Localization.Get("friendsPanelName"), Friends.GetFriendsCount(), levelRequirements.GetFriends());
			friendsPanelDescr.text = string.Format(Localization.Get("friendsPanelDescr"), levelRequirements.GetFriends());
		}
		if (levelRequirements.IsStars())
		{
			starPanelName.text = string.Format(Localization.Get("starsPanelName"), ProgressLogic.GetTotalStars(), levelRequirements.GetStars());
			starPanelDescr.text = string.Format(Localization.Get("starsPanelDescr"), levelRequirements.GetStars());
		}
		
		// The unlocker price is formatted with a ruby tag, so a price of 50 becomes "50 [ruby]"
		// inside the localized description.
		if (levelRequirements.IsArtifact() && levelRequirements.GetArtifact() == ArtifactKind.UnlockerRuby)
		{
			buyCampaignsDescr.text = string.Format(Localization.Get("buyCampaignsDescr"), (RubySetup.CampaignUnlockerPrice + " [ruby]"));
		}
		
		if (unitTexture != null && CampaignConfig.GetCampaign(campaign) != null)
		{
			MonsterKind monsterKind = Races.RaceMonster(CampaignConfig.GetCampaign(campaign).Race);
			
			SetUnitTexture(unitTexture, monsterKind);
		}
	}
	
	/// <summary>
	/// Rewinds the slide tween to its start and plays it forward, so the unit image animates in
	/// again each time this runs.
	/// </summary>
	public void SetUnitTexture(UI2DSprite unitTexture, MonsterKind unitMonsterKind)
	{
		VersusImages.SetTexture(unitTexture, ref unitMonsterKind, VersusImageKind.Small);
	
		TweenPosition tweenPosition = unitTexture.GetComponent<TweenPosition>();
		if (tweenPosition != null)
		{
			tweenPosition.tweenFactor = 0;
			tweenPosition.PlayForward();
			tweenPosition.enabled = true;
		}
	}
	
	/// <summary>
	/// Rubies are spent on the campaign's required artifact at RubySetup.CampaignUnlockerPrice.
	/// onCompleted runs only if the campaign then meets its requirements. The buy button passes no
	/// callback. A failed purchase opens the ruby shop.
	/// </summary>
	private void BuyCampaign(Action onCompleted = null)
	{
		Debug.Log("BuyCampaign");
		bool canBuy = Wealth.BuyArtifactForRubies(RubySetup.CampaignUnlockerPrice, levelRequirements.GetArtifact());
		if (canBuy)
		{
			if (Fits(currentCampaign))
			{
				if (onCompleted != null)
				{
					onCompleted();
				}
			}	
		}
		else
		{
			BuyScreenNew.ShowPopup(null);
		}
	}

	/// <summary>
	/// EventDelegate.Set replaces any earlier handlers on a button, so calling this on every
	/// ShowPopup does not stack duplicate actions. Each button is optional and is wired only if it
	/// is assigned.
	/// </summary>
	private void InitButtons()
	{
		if (InviteFriendsButton != null)
		{
			EventDelegate.Set(InviteFriendsButton.onClick, () => 
			{
				// A possible login comes first: the login popup gets InviteFriends as its
				// follow-up. Otherwise a direct invite is tried if friends are supported. Every
				// branch then closes and rechecks.
				if (Auth.CanLogin())
				{
					LoginPopup.ShowPopup(Friends.InviteFriends, false);
				}
				else if (Friends.IsFriendsSupported())
				{
					Friends.InviteFriends();
				}
				else
				{
					Debug.LogError("Leaderboards disabled/Friends disabled/Login disabled");
					ConfirmPopup.ShowPopup("Friends not supported!");
				}
				ClosePopupAndRecheck();
			});
		}
	
		if (BuyCampaignButton != null)
		{
			EventDelegate.Set(BuyCampaignButton.onClick, () =>
			{
				BuyCampaign();
			});
		}
	
		if (RubyButton != null)
		{
			EventDelegate.Set(RubyButton.onClick, () =>
			{
				BuyScreenNew.ShowPopup(UpdateRubiesAndFriends);
			});
		}
		
		if (VipButton != null)
		{
			EventDelegate.Set(VipButton.onClick, () =>
			{
				Payments.Purchase(PurchaseKind.premium_account);
				ClosePopupAndRecheck();
			});
		}
		
		if (StarsButton != null)
		{
			// This leaves the popup open and goes straight to the first incomplete level.
			EventDelegate.Set(StarsButton.onClick, () =>
			{
				Debug.Log("Loading first incomplete level - earn more stars!");
				ScenesLogic.LoadIncompletedLevel();
			});
		}
	}
	
	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(CampaignUnlockPopup));
	}
	
	/// <summary>
	/// forced shows the popup even when the requirements are already met. Neither branch checks
	/// PopupExists, so the preloaded popup is required.
	/// </summary>
	public static void ShowPopup(Campaign campaign, Action onCheckBuy, Action onClose, bool forced = false)
	{
		if (!Fits(campaign))
		{
			Debug.Log("Show campaitn locked Popup for campaign:" + campaign);
	
			CampaignUnlockPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(CampaignUnlockPopup)) as CampaignUnlockPopup;
			
			popup.SetCampaign(campaign);
			popup.onCheckBuy = onCheckBuy;
			popup.onClose = onClose;
			popup.InitButtons();
			popup.StartAnimation();
		}
		else if (forced)
		{
			Debug.Log("Forced: Show campaitn locked Popup for campaign:" + campaign);
	
			CampaignUnlockPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(CampaignUnlockPopup)) as CampaignUnlockPopup;

			popup.SetCampaign(campaign);
			popup.onCheckBuy = onCheckBuy;
			popup.onClose = onClose;
			popup.InitButtons();
			popup.StartAnimation();
		}
		else
		{
			Debug.Log("Campaign already fits level requirements! How did i get there?");
		}		
	}
	
	/// <summary>
	/// A campaign missing from CampaignSetup, or one without a config, counts as not fitting, so
	/// ShowPopup will still open for it.
	/// </summary>
	private static bool Fits(Campaign currentCampaign)
	{
		if (!CampaignSetup.Campaigns.ContainsKey(currentCampaign))
		{
			Debug.LogError("CampaignSetup not contains:" + currentCampaign);
			return false;
		}
		
		CampaignConfig campaignConfig = CampaignConfig.GetCampaign(currentCampaign);
		if (campaignConfig == null)
		{
			Debug.LogError("campaignConfig is null");
			return false;
		}
		
		LevelRequirements levelRequirements = campaignConfig.levelRequirements;
		return levelRequirements.Fits(currentCampaign);
	}
}
