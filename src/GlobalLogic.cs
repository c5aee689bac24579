using System.Collections.Generic;
using UnityEngine;

public static class GlobalLogic {
	/// <summary>
	/// One popup a bonus, in turn: the daily bonus in DailyBonusPopup when the scene has it, the
	/// others by their reward.
	/// </summary>
	public static void ShowGiftsAndBonusesPopup(List<BonusResponse> bonuses) {
		foreach (BonusResponse bonus in bonuses) {
			if (bonus.day >= 0 && PrefabLibrary.PopupExists(typeof(DailyBonusPopup))) {
				DailyBonusPopup.ShowPopup(bonus);
			} else if (bonus.rewardType == RewardType.RUBIES) {
				GuiBase.AddPopupQueue(() => BonusPopupRuby.ShowPopup(bonus));
			} else {
				GuiBase.AddPopupQueue(() => BonusPopupGold.ShowPopup(bonus));
			}
		}
	}

	private static bool paused;

	public static void Pause() {
		paused = true;
		Time.timeScale = 0;
	}

	public static void Unpause() {
		paused = false;
		Time.timeScale = 1;
	}

	public static bool IsPaused() {
		return paused;
	}

	public static void ResetPause() {
		Unpause();
	}

	/// <summary>
	/// The game kind comes from the settings, so a tutorial or event kind set elsewhere ends here.
	/// </summary>
	public static void CheckGameKind() {
		The.gameKind = (GameKind)System.Enum.Parse(typeof(GameKind), GlobalSetup.Get("gameKind"));
	}

	/// <summary>
	/// Outside the normal game the boosters are handed out free and last only until the map.
	/// </summary>
	public static void ClearTempBoosters() {
		if (The.gameKind != GameKind.NORMAL) {
			Saves.CheckProgress();
			The.progress.boosters.Clear();
		}
	}

	/// <summary>
	/// With cheats on, F5 reloads the scene.
	/// </summary>
	public static void Cheats() {
		if (GlobalSetup.cheats && Utils.GetKeyDown(KeyCode.F5)) {
			Application.LoadLevel(Application.loadedLevelName);
		}
	}

	/// <summary>
	/// Each recorded failure of the level (the "level<N>failed" count) adds dynamicDifficultyStep
	/// percent to the limit, up to dynamicDifficultyMaxFailures failures: 120 after two failures at
	/// 10 percent gives 144.
	/// </summary>
	public static int GetLimitUsingDynamicDifficulty(LevelConfig level, int limit) {
		int failures = Mathf.Min(PlayerPrefs.GetInt("level" + level.IndexTotal + "failed"), GlobalSetup.GetInt("dynamicDifficultyMaxFailures"));
		return limit + limit * failures * GlobalSetup.GetInt("dynamicDifficultyStep") / 100;
	}

	/// <summary>
	/// Adds boosters to the save; a negative count uses them.
	/// </summary>
	public static void BuyBooster(SpellKind spellKind, int count) {
		Saves.CheckProgress();
		The.progress.boosters[spellKind] = GetBoosterCount(spellKind) + count;
		Saves.SaveProgress();
	}

	public static int GetBoosterCount(SpellKind spellKind) {
		Saves.CheckProgress();
		int count;
		The.progress.boosters.TryGetValue(spellKind, out count);
		return count;
	}
}
