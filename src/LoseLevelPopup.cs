/*
 * Shows the level-failed screen: the level number, why it was lost, a replay button and a
 * back-to-map button. ShowPopup must set the lost condition before SetLevel, because Init reads it
 * to build the failed-mission text. Init also counts failures per level in PlayerPrefs and sends
 * an analytics event. If the prefab is missing, onClose runs instead, or the level replays.
 */
using System;
using UnityEngine;

public class LoseLevelPopup : IngamePopup
{
	internal LevelConfig currentLevel;
	public UIButton PlayButton;
	public UIButton ToMapButton;
	public UIButton CrossToMapButton;
	public UI2DSprite unitTexture;
	public UILabel levelLabel;
	public UILabel levelLabelNumber;
	public UILabel failedMissionLabel;
	
	private LostCondition lostCondition;
	
	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(LoseLevelPopup));
	}
	
	public static void ShowPopup(LostCondition lostCondition, Action onClose = null)
	{
		Debug.Log("Should be called only from LiveLostPopup");
		
		if (PopupExists())
		{
			Debug.Log("LoseLevelPopup.ShowPopup");
			LoseLevelPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(LoseLevelPopup)) as LoseLevelPopup;
			popup.onClose = onClose;
			popup.SetLoseCondition(lostCondition);
			// Closes the pause popup so it does not stay open above the lose screen.
			popup.CheckPausePopups();
			popup.SetLevel(The.level);
			popup.StartAnimation();
		}
		else
		{
			Debug.Log("LoseLevelPopup - No exists. Condition: " + lostCondition);
			if (onClose != null)
			{
				onClose();
			}
			else
			{
				Debug.LogError("No action for losePopup!");
				ScenesLogic.Replay();
			}
		}
	}
	
	private void CheckPausePopups()
	{
		LevelPausePopup.CloseInstance();
	}
	
	public void SetLevel(LevelConfig levelConfig)
	{
		currentLevel = levelConfig;
		Init();
	
		if (unitTexture != null && currentLevel != null)
		{
			MonsterKind monsterKind = Races.RaceMonster(currentLevel.GetRace());
			SetUnitTexture(unitTexture, monsterKind);
		}
	}
	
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
	/// The failure counter uses The.level while the labels use currentLevel. ShowPopup passes
	/// The.level, so both refer to the same level. For example, a third loss on level 12 raises
	/// "level12failed" from 2 to 3.
	/// </summary>
	private void Init()
	{
		int levelNumberTotal = The.level.IndexTotal;
		PlayerPrefs.SetInt("level" + levelNumberTotal + "failed", PlayerPrefs.GetInt("level" + levelNumberTotal + "failed") + 1);
		ZenmerexHelper.SendEventHit("Levels", ""+levelNumberTotal, "Failed", 0);
		if (levelLabel != null)
		{
			levelLabel.text = string.Format(Localization.Get("LevelFailed"), currentLevel.IndexTotal);
		}
		
		if (levelLabelNumber != null)
		{
			levelLabelNumber.text = currentLevel.IndexTotal.ToString();
		}
		
		failedMissionLabel.text = currentLevel.GetLostTargetText(lostCondition);
		
		EventDelegate.Set(ToMapButton.onClick, QuitGame);
		EventDelegate.Set(PlayButton.onClick, Replay);
	}
	
	private void QuitGame()
	{
		Cancel();
		ScenesLogic.QuitGame();
	}
	
	private void Replay()
	{
		Cancel();
		ScenesLogic.Replay();
	}
	
	/// <summary>
	/// When ads are allowed, a check runs 1500 ms after the popup appears. It counts losses in
	/// "nextad" and shows an ad once the count passes 1, then resets it. Going 0→1 shows nothing,
	/// 1→2 shows an ad and resets to 0, so an ad appears on every second such loss.
	/// </summary>
	protected override void AfterStartAnimation()
	{
		if (ZenmerexHelper.ShowAdsNow())
		{
			UIUtils.SetTimeout(() => 
			{
				PlayerPrefs.SetInt("nextad", PlayerPrefs.GetInt("nextad")+1);
				if (PlayerPrefs.GetInt("nextad") > 1)
				{
					PlayerPrefs.SetInt("nextad", 0);
					ZenmerexHelper.ShowFullscreenAd(3f);
				}
			}, 1500, "LoseLevelShowFullscreenAd");
		}
	}
	
	public void SetLoseCondition(LostCondition newLostCondition)
	{
		lostCondition = newLostCondition;
	}
}
