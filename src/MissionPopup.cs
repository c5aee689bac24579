/*
 * Shows the current level's goal at its start and closes itself after closeTimeout milliseconds.
 * That is 3000 ms, or 800 ms when GlobalSetup.bot is set. ShowPopup skips it once a win, lose or
 * lives-lost popup is open. If the prefab is missing, onClose runs at once so the caller's flow
 * continues.
 */
using UnityEngine;
using System;

public class MissionPopup : IngamePopup
{
	public UILabel text;
	public UILabel levelName;
	public UI2DSprite unitTexture;
	public StarsWidget starsWidget;
	public WinConditionPanel winConditionPanel;
	
	private LevelConfig currentLevel;
	
	public int closeTimeout = 3 * 1000;
	
	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(MissionPopup));
	}
	
	/// <summary>
	/// Types are compared exactly, so subclasses of these popups are not counted.
	/// </summary>
	public static bool WinLosePopupsShown()
	{
		foreach (IngamePopup popup in IngamePopup.popups)
		{
			if (popup.GetType() == typeof(WinLevelPopup))
			{
				return true;
			}
			if (popup.GetType() == typeof(LoseLevelPopup))
			{
				return true;
			}
			if (popup.GetType() == typeof(LiveLostPopup))
			{
				return true;
			}
		}
		
		return false;
	}
	
	public static void ShowPopup(LevelConfig level, Action onClose = null)
	{
		if (!WinLosePopupsShown())
		{
			if (PopupExists())
			{
				MissionPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(MissionPopup)) as MissionPopup;
				
				popup.SetLevel(level);
				
				popup.onClose = onClose;
				
				popup.StartAnimation();
			}
			else
			{
				if (onClose != null)
				{
					onClose();
				}
			}
		}
		else
		{
			Debug.LogWarning("Mission popup not shown - already won/lost");
		}
	}
		
	/// <summary>
	/// Each call schedules another auto-close. The bot timeout is written into the public field, so
	/// it also applies to later uses of this instance.
	/// </summary>
	public void SetText(string targetText)
	{
		if (levelName != null)
		{
			levelName.text = string.Format(Localization.Get("LevelName"), currentLevel.IndexTotal);
		}
		if (text != null)
		{
			text.text = targetText;
		}
		
		if (GlobalSetup.bot)
		{
			closeTimeout = 800;
		}
		
		UIUtils.SetTimeout(Close, closeTimeout, "MissionPopupAutoClose");
	}
	
	public void SetLevel(LevelConfig level)
	{
		currentLevel = level;
		
		Init();
	}
	
	private void Init()
	{
		if (winConditionPanel != null)
		{
			winConditionPanel.SetCurrentLevel(currentLevel);
			winConditionPanel.SetCloseAction(Close);
		}
		SetText(currentLevel.GetShortTargetText());
		
		// With no stars widget the method returns here, so the unit texture is also set only when
		// a stars widget is present.
		if (starsWidget == null)
		{
			return;
		}
		
		starsWidget.SetLevelConfig(currentLevel, (int)The.gameLogic.score, false);
		
		if (unitTexture != null)
		{
			MonsterKind monsterKind = Races.RaceMonster(currentLevel.GetRace());
			
			SetUnitTexture(unitTexture, monsterKind);
		}
	}
	
	/// <summary>
	/// The win-condition panel starts its own animation only after the popup's opening animation.
	/// </summary>
	protected override void AfterStartAnimation()
	{
		if (winConditionPanel != null)
		{
			winConditionPanel.StartAnimation();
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
}
