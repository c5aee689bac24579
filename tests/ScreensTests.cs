/*
 * Checks the popups and the in-game score panel through GameTest's helpers: how popups stack, set
 * their depths, pause the board and answer the back key; how confirm popups fall back to
 * ConfirmPopup when their prefab is missing; and how the mission, win, lose and quit popups lead
 * on. Most tests start from PlayFirstLevel and close the mission popup with Escape before acting.
 */
using UnityEngine;
using Xunit;

public class ScreensTests : GameTest
{
	/// <summary>
	/// The map's Play button opens level 1, and a second later its MissionPopup is in place.
	/// </summary>
	private void PlayFirstLevel()
	{
		// After this one second the mission popup is still up; most tests close it with Escape.
		StartGame();
		Click("PlayButton");
		Run(1);
	}

	private int Depth(string popup)
	{
		return Find(popup).GetComponent<UIPanel>().depth;
	}

	/// <summary>
	/// Burns the three red candies of level 1's bottom row.
	/// </summary>
	private void BurnReds()
	{
		Tap(0, 5);
		Run(1);
	}

	private void RunUntil(System.Func<bool> done)
	{
		// Stops after 900 frames even if done never holds, so a missed condition shows up as a
		// failed assert after the loop.
		for (int i = 0; i < 900 && !done(); i++)
		{
			Frame();
		}
	}

	[Fact]
	public void PopupsStackPauseTheBoardAndTakeTheBackKey()
	{
		PlayFirstLevel();
		Assert.Equal(790, Depth("MissionPopup"));
		Assert.True(GlobalLogic.IsPaused());
		Assert.Equal(0f, Time.timeScale);
		// A tap made while paused spends no move.
		Tap(0, 5);
		Assert.Equal(15, The.gameLogic.movesLeft);
		bool closed = false;
		// Persistent, it stays last in the list once closed, hidden: the back key passes it.
		PrefabLibrary.GetPopup(typeof(ConfirmPopup), true).persistent = true;
		ConfirmPopup.ShowPopup("Sure?", () => closed = true);
		Run(0.5f);
		Assert.Equal(1080, Depth("ConfirmPopup"));
		Assert.Equal(new Vector3(20, 20, 0), Find("MissionPopup").transform.localPosition);
		Assert.StartsWith("[popup ConfirmPopup]", Show());
		// The first Escape closes ConfirmPopup and runs its callback; the pause lasts while
		// MissionPopup remains.
		Key(KeyCode.Escape);
		Run(0.5f);
		Assert.True(closed);
		Assert.Null(Find("ConfirmPopup"));
		Assert.True(Find("MissionPopup").GetComponent<MissionPopup>().IsActive());
		Assert.True(GlobalLogic.IsPaused());
		Key(KeyCode.Escape);
		Run(0.5f);
		Assert.Null(Find("MissionPopup"));
		Assert.False(GlobalLogic.IsPaused());
		BurnReds();
		Assert.Equal(14, The.gameLogic.movesLeft);
		AssertNoErrors();
	}

	[Fact]
	public void ConfirmPopupsWithOneOrTwoButtonsAndTheirFallbacks()
	{
		PlayFirstLevel();
		Key(KeyCode.Escape);
		Run(0.5f);
		bool confirmed = false;
		bool closed = false;
		// The same popup, shown first with one button, gets its second button back.
		ConfirmPopup.ShowPopup("Sure?");
		ConfirmPopup.ShowPopup("Buy it?", "Yes", () => confirmed = true, () => closed = true);
		Run(0.5f);
		Assert.Contains("\"Buy it?\"", Show());
		// With two buttons CloseButton sits at -120; alone, as below, it is at 0.
		Assert.Equal(-120f, Find("CloseButton").transform.localPosition.x);
		Click("ConfirmButton");
		Run(0.5f);
		Assert.True(confirmed);
		Assert.False(closed);
		Assert.False(IngamePopup.PopupsShown());
		BigConfirmPopup.ShowPopup("Done");
		Run(0.5f);
		Assert.StartsWith("[popup BigConfirmPopup]", Show());
		Assert.Null(Find("ConfirmButton"));
		Assert.Equal(0f, Find("CloseButton").transform.localPosition.x);
		// This callback resets confirmed to false, so the assert below proves that it ran.
		BigConfirmPopup.ShowPopup("More?", "Yes", () => confirmed = false);
		Click("ConfirmButton");
		Run(0.5f);
		Assert.False(confirmed);
		SmallItemPopup.ShowPopup("ruby-icon", "5 rubies");
		Run(0.5f);
		Assert.Contains("sprite ruby-icon", Show());
		Click("CloseButton");
		Run(0.5f);
		// With both prefabs removed, both popups fall back to ConfirmPopup with their text and
		// callback, each logging one error, so this test ends without AssertNoErrors.
		Object.FindObjectOfType<PrefabConfig>().popups.RemoveAll(p => p.name == "SmallItemPopup" || p.name == "BigConfirmPopup");
		SmallItemPopup.ShowPopup("ruby-icon", "7 rubies", () => closed = true);
		Run(0.5f);
		Assert.StartsWith("[popup ConfirmPopup]", Show());
		Assert.Contains("\"7 rubies\"", Show());
		Click("CloseButton");
		Run(0.5f);
		Assert.True(closed);
		BigConfirmPopup.ShowPopup("Big");
		Run(0.5f);
		Assert.StartsWith("[popup ConfirmPopup]", Show());
		Assert.Equal(2, PlayerLoop.Errors.Count);
		Assert.Contains("SmallItemPopup not found", PlayerLoop.Errors[0]);
	}

	[Fact]
	public void MissionPopupClosesItselfAndStaysAwayFromALoss()
	{
		PlayFirstLevel();
		string screen = Show();
		Assert.StartsWith("[popup MissionPopup]", screen);
		Assert.Contains("\"Level 1\"", screen);
		Assert.Contains("\"" + The.level.GetShortTargetText() + "\"", screen);
		ConfirmPopup.ShowPopup("Sure?");
		// Counting PlayFirstLevel's second, the popup is still there 2.5 seconds after the Play
		// click and gone by 3.5, even under ConfirmPopup.
		Run(1.5f);
		Assert.NotNull(Find("MissionPopup"));
		Run(1);
		Assert.Null(Find("MissionPopup"));
		// The popup on top, which did not make the pause, ends it when it closes last.
		Assert.True(GlobalLogic.IsPaused());
		Click("CloseButton");
		Run(0.5f);
		Assert.False(GlobalLogic.IsPaused());
		// After a loss, MissionPopup.ShowPopup shows nothing and LiveLostPopup stays on top.
		The.gameLogic.Lose(LostCondition.NoMoves, null);
		MissionPopup.ShowPopup(The.level);
		Run(0.5f);
		Assert.Null(Find("MissionPopup"));
		Assert.StartsWith("[popup LiveLostPopup]", Show());
		AssertNoErrors();
	}

	[Fact]
	public void WinLevelPopupCountsUpLightsTheStarsAndGoesOn()
	{
		PlayFirstLevel();
		Key(KeyCode.Escape);
		Run(0.5f);
		The.gameLogic.movesLeft = 1;
		// With one move left and 200 points added, the burn ends the level at a winning score.
		The.gameLogic.AddScoreNoMult(200, null, ColorKind.Red);
		Tap(0, 5);
		RunUntil(() => Find("PreWinLevelPopup") != null);
		int score = (int)The.gameLogic.score;
		Assert.StartsWith("[popup PreWinLevelPopup]", Show());
		Assert.Contains("\"" + Localization.Get("ScoreReached") + "\"", Show());
		RunUntil(() => Find("WinLevelPopup") != null);
		Assert.StartsWith("[popup WinLevelPopup]", Show());
		Assert.Contains("\"Level 1 completed!\"", Show());
		Assert.Contains("\"Best: " + score + "\"", Show());
		Assert.Equal(score, ProgressLogic.GetLevelScores(Campaign.Meadow, 1));
		UISprite star1 = Find("star1").GetComponent<UISprite>();
		UISprite star2 = Find("star2").GetComponent<UISprite>();
		// The stars light one after another: star2 is still pressed when star1 lights, and lit two
		// seconds later.
		RunUntil(() => star1.spriteName == "star");
		Assert.Equal("star__pressed", star2.spriteName);
		Run(2);
		Assert.Equal("star", star2.spriteName);
		// The score falls short of three stars, so star3 stays disabled.
		Assert.Equal("star__disabled", Find("star3").GetComponent<UISprite>().spriteName);
		Assert.Equal(score.ToString(), Find("scoreLabel").GetComponent<UILabel>().text);
		Click("NextButton");
		Assert.Equal(2, The.level.Index);
		Run(1);
		// Level 2 opens with its own MissionPopup at the same depth.
		Assert.Equal(790, Depth("MissionPopup"));
		AssertNoErrors();
	}

	[Fact]
	public void QuitMissionPopupRestartsOrEndsAndLoseLevelPopupCountsFailures()
	{
		PlayFirstLevel();
		Key(KeyCode.Escape);
		Run(0.5f);
		// The first Escape closes MissionPopup and the second opens QuitMissionPopup.
		Key(KeyCode.Escape);
		Frame();
		Run(0.5f);
		Assert.StartsWith("[popup QuitMissionPopup]", Show());
		Click("RestartButton");
		Run(3);
		string screen = Show();
		Assert.StartsWith("[popup LoseLevelPopup]", screen);
		Assert.Contains("\"Level 1 failed\"", screen);
		Assert.Contains("\"" + The.level.GetLostTargetText(LostCondition.ManualLost) + "\"", screen);
		// Each failure adds one to the level1failed preference: 1 now and 2 below.
		Assert.Equal(1, PlayerPrefs.GetInt("level1failed"));
		Click("PlayButton");
		Run(1);
		// The replay after a failure starts with 16 moves, one more than before.
		Assert.Equal(16, The.gameLogic.movesLeft);
		Key(KeyCode.Escape);
		Run(0.5f);
		Key(KeyCode.Escape);
		Frame();
		Run(0.5f);
		Click("EndButton");
		Run(3);
		Click("ToMapButton");
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("level1failed"));
		AssertNoErrors();
	}

	[Fact]
	public void ScorePanelFollowsTheScore()
	{
		PlayFirstLevel();
		Key(KeyCode.Escape);
		Run(0.5f);
		ScorePanel panel = Find("ScorePanel").GetComponent<ScorePanel>();
		The.gameLogic.AddScoreNoMult(120, null, ColorKind.Red);
		BurnReds();
		int score = (int)The.gameLogic.score;
		Assert.Equal(score.ToString(), panel.score.text);
		// The bar is expected at the score over 300, and star x positions at 450 times the
		// fraction minus 230: 70 at two thirds, 220 at one.
		Assert.Equal(score / 300f, panel.progressBarReal.value, 3);
		Assert.Equal("star-active", panel.star1.spriteName);
		Assert.Equal("star-passive", panel.star3.spriteName);
		Assert.Equal(450 * 2 / 3f - 230, panel.star2.transform.localPosition.x, 2);
		Assert.Equal(220f, panel.star3.transform.localPosition.x, 2);
		// Adding exactly the rest of the three-star score lights star3 and shows the message.
		The.gameLogic.AddScoreNoMult(The.level.GetNeededScoreFor(3) - score, null, ColorKind.Red);
		Assert.Equal("star-active", panel.star3.spriteName);
		Assert.Contains("\"Third star!\"", Show());
		AssertNoErrors();
	}

	[Fact]
	public void APopupLeavesAPauseItDidNotMake()
	{
		PlayFirstLevel();
		Key(KeyCode.Escape);
		Run(0.5f);
		// The pause is made before the popup opens, so closing the popup must leave it in place.
		GlobalLogic.Pause();
		ConfirmPopup.ShowPopup("Paused");
		Run(0.5f);
		Click("CloseButton");
		Run(0.5f);
		Assert.True(GlobalLogic.IsPaused());
		AssertNoErrors();
	}

	[Fact]
	public void TimedLevelShowsMinutesAndSecondsAndLosesStars()
	{
		StartGame();
		ScenesLogic.LoadLevel(CampaignConfig.GetCampaign(Campaign.Castle).Levels[2]);
		Run(1);
		ScorePanel panel = Find("ScorePanel").GetComponent<ScorePanel>();
		// On a timed level the score label shows the time left, one minute here.
		Assert.Equal("1:00", panel.score.text);
		Key(KeyCode.Escape);
		RunUntil(() => The.gameLogic.timeLeft < 38.5f);
		// The first frame below 38.5 seconds must still read 0:39, and by then the third star is
		// lost.
		Assert.Equal("0:39", panel.score.text);
		Assert.Equal("star-active", panel.star2.spriteName);
		Assert.Equal("star-passive", panel.star3.spriteName);
		AssertNoErrors();
	}

	[Fact]
	public void TheBackKeyOnWinLevelPopupQuitsToTheMap()
	{
		PlayFirstLevel();
		Key(KeyCode.Escape);
		Run(0.5f);
		WinLevelPopup.ShowPopup();
		Run(4);
		Key(KeyCode.Escape);
		// Key runs a frame, so the map is loaded with no further Run.
		Assert.Equal("WorldMap", Application.loadedLevelName);
		AssertNoErrors();
	}
}
