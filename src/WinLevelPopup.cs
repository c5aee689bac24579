/*
 * Shows the level-complete popup and wires its contents. ShowPopup first runs any PreWinLevelPopup
 * and defers the win popup to that popup's callback. It then fetches the preloaded WinLevelPopup
 * instance, stores onClose, and calls SetLevel, which runs Init to fill labels, stars, share and
 * login widgets and button handlers. Any pause popup is closed before the start animation runs.
 * AfterStartAnimation starts the stars animation and, when ads are due, schedules a delayed ad
 * check.
 */
using System;
using System.Linq;
using UnityEngine;

public class WinLevelPopup : IngamePopup {
	internal LevelConfig currentLevel;

	public UIButton PlayButton;
	public UIButton NextButton;
	public UIButton QuitButton;
	public UIButton ShareButton;
	public UIButton ShareButtonFb;
	public UIButton ShareButtonOk;
	public UIButton ShareButtonGoogle;
	public UIButton LeaderBoardsButton;
	public UI2DSprite unitTexture;
	public SidePanel sidePanel;
	public FriendsScores friendScores;
	public LoginButtons loginButton;
	public UILabel levelLabel;
	public UILabel levelLabelNumber;

	public StarsWidget starsWidget;

	/// <summary>
	/// Both branches run the same setup sequence. SetLevel must come before StartAnimation because
	/// Init binds the buttons and stars the animation shows.
	/// </summary>
	public static void ShowPopup(Action onClose = null) {
		if (PreWinLevelPopup.PopupExists()){
			Debug.Log ("PreWinLevelPopup");
			PreWinLevelPopup.ShowPopup (delegate {
				Debug.Log ("WinLevelPopup");
				WinLevelPopup popup = (PrefabLibrary.GetPreloadedPopup (typeof(WinLevelPopup))) as WinLevelPopup;
				popup.onClose = onClose;
				popup.SetLevel (The.level);
				popup.CheckPausePopups ();
				popup.StartAnimation ();
			});
		} else {
			Debug.Log ("WinLevelPopup");
			WinLevelPopup popup = (PrefabLibrary.GetPreloadedPopup (typeof(WinLevelPopup))) as WinLevelPopup;
			popup.onClose = onClose;
			popup.SetLevel (The.level);
			popup.CheckPausePopups ();
			popup.StartAnimation ();
		}
	}

	void CheckPausePopups ()
	{
		LevelPausePopup.CloseInstance ();
	}

	void SyncLoginPanel() {
		if (LeaderBoardsButton != null) {
			if (Integration.EnabledLeaderboards ()) {
				NGUITools.SetActive (LeaderBoardsButton.gameObject, true);
				EventDelegate.Set (LeaderBoardsButton.onClick, OpenLeaderboards);
			} else {
				NGUITools.SetActive (LeaderBoardsButton.gameObject, false);
			}
		} else {
			Debug.LogWarning ("LeaderBoardsButton not found!");
		}
		
		// Shows at most one of the login button and friend scores: login while Auth.CanLogin is
		// true, otherwise friend scores when friends are supported, otherwise neither.
		if (loginButton != null && friendScores!=null) {
			if (Auth.CanLogin ()) {
				NGUITools.SetActive (friendScores.gameObject, false);
				NGUITools.SetActive (loginButton.gameObject, true);
			} else if (Friends.IsFriendsSupported ()) {
				NGUITools.SetActive (friendScores.gameObject, true);
				NGUITools.SetActive (loginButton.gameObject, false);
				friendScores.SetLevelConfig (currentLevel);
			} else {
				NGUITools.SetActive (friendScores.gameObject, false);
				NGUITools.SetActive (loginButton.gameObject, false);
				Debug.Log ("Friends are not supported, dont know what to show?");
			}
		}

		SyncSidePanelVisibility();
	}

	/// <summary>
	/// Repeats SyncLoginPanel's conditions so the side panel is visible whenever the login button,
	/// friend scores or leaderboard button would show.
	/// </summary>
	void SyncSidePanelVisibility(){
		if (sidePanel != null) {
			bool shouldBeVisible = false;
			
			if (loginButton != null && friendScores != null) {
				if (Auth.CanLogin ()) {
					shouldBeVisible = true;
				} else if (Friends.IsFriendsSupported ()) {
					shouldBeVisible = true;
				}
			}

			if (LeaderBoardsButton != null) {
				if (Integration.EnabledLeaderboards ()) {
					shouldBeVisible = true;
				}
			}

			sidePanel.SetVisible(shouldBeVisible);
		}
	}
	
	public void SetLevel(LevelConfig levelConfig) {
		currentLevel = levelConfig;
		Init();
		if (unitTexture!=null && currentLevel!=null){
			MonsterKind unitMonsterKind = Races.RaceMonster(currentLevel.GetRace());
			SetUnitTexture(unitTexture,unitMonsterKind);
		} 
	}

	public void SetUnitTexture(UI2DSprite unitTexture, MonsterKind unitMonsterKind){
		VersusImages.SetTexture (unitTexture, ref unitMonsterKind, VersusImageKind.Small);
		TweenPosition tweenPosition = unitTexture.GetComponent<TweenPosition> ();
		if (tweenPosition != null) {
			// Rewinding to factor 0 before PlayForward makes the slide-in replay each time the
			// reused popup is set up.
			tweenPosition.tweenFactor = 0f;
			tweenPosition.PlayForward ();
			tweenPosition.enabled = true;
		}
	}

	private void Init() {
		SyncLoginPanel ();
		
		if (loginButton != null) {
			// After a login state change, SyncLoginPanel runs again and updates the panel.
			loginButton.callback = SyncLoginPanel;
			loginButton.SetLevelConfig(currentLevel);
		} else {
			Debug.LogWarning ("LoginButtons not found for this popup!");
		}
		ZenmerexHelper.SendEventHit ("Levels", currentLevel.IndexTotal.ToString (), "Completed");
		if (levelLabel != null) {
			levelLabel.text = string.Format(Localization.Get("LevelCompleted"), currentLevel.IndexTotal);
		}
		if (levelLabelNumber != null) {
			levelLabelNumber.text = currentLevel.IndexTotal.ToString ();
		}
		
		starsWidget.SetLevelConfig(currentLevel, (int)The.gameLogic.score, true);
		
		global::Share.ChooseShareButton(Share, ShareButton, ShareButtonFb, ShareButtonOk, ShareButtonGoogle);
		
		if (global::Share.AutoShare()) {
			global::Share.ShareWin (ProgressLogic.GetStars (currentLevel), DifficultyLevel.Normal, true);
		}
		
		// EventDelegate.Set replaces earlier handlers, so reusing this preloaded popup does not
		// stack click actions. Each action cancels the popup before changing scene.
		EventDelegate.Set(PlayButton.onClick, () => {
			Cancel();
			ScenesLogic.Replay();
		});
		
		EventDelegate.Set(NextButton.onClick, () => {
			Cancel();
			ScenesLogic.NextLevel();
		});
		
		EventDelegate.Set(QuitButton.onClick, () => {
			Cancel();
			ScenesLogic.QuitGame();
		});
		QuitButton.enabled = true;
		SetEscButton(QuitButton);
	}
	
	protected override void AfterStartAnimation() {
		starsWidget.StartAnimation();
		if (ZenmerexHelper.ShowAdsNow()) {
			UIUtils.SetTimeout (() => {
				// The PlayerPrefs counter shows an ad on every second win: 0 becomes 1 with no ad,
				// then 1 becomes 2, which shows the ad and resets it to 0.
				PlayerPrefs.SetInt ("nextad", PlayerPrefs.GetInt ("nextad") + 1);
				if (PlayerPrefs.GetInt ("nextad") > 1) {
					PlayerPrefs.SetInt ("nextad", 0);
					ZenmerexHelper.ShowFullscreenAd(3f);
				}
				// ZenmerexHelper.Check is skipped while a DifficultySelectorPopup exists.
				if (DifficultySelectorPopup.PopupExists()) {
				} else {
					ZenmerexHelper.Check ();
				}
			},1500, "WinLevelShowAdsNow");
		}
	}

	private void OpenLeaderboards() {
		Integration.ShowLeaderboard (currentLevel.Campaign, currentLevel.Index);
		ZenmerexHelper.Check ();
	}

	private void Share() {
		global::Share.ShareWin(ProgressLogic.GetStars(currentLevel), DifficultyLevel.Normal);
		ZenmerexHelper.Check ();
	}
}
