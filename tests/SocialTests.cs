/*
 * Drives the social features against file-backed fakes. Tests write GameServer.txt and Friends.txt
 * under dataPath before a scene loads and log in through Auth. They then read what the screen
 * shows through Show() and what was posted through GameServer.Sent(). OpenMap is the shared entry
 * point, and ShowWinPopup builds on it to reach the first level's win popup. Popups with six
 * friend slots log an error for each empty slot, which is why some tests check for only those
 * errors.
 */
using System;
using System.IO;
using System.Linq;
using Services;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest
{
	private static string Day(int daysAgo)
	{
		// Day(0) is today and Day(1) is yesterday, in the yyyy-MM-dd form the server file uses for
		// its day line.
		return DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd");
	}

	private void Write(string file, string text)
	{
		File.WriteAllText(Path.Combine(dataPath, file), text);
	}

	/// <summary>
	/// The map, with today's daily bonus taken unless a server state is given.
	/// </summary>
	private void OpenMap(string network = "facebook", string server = null)
	{
		// The ?? operator only replaces null, so server: "" writes an empty state and the daily
		// bonus appears. The default writes today's date with streak 1, so the bonus counts as
		// already taken.
		Write("GameServer.txt", server ?? "day = " + Day(0) + "\nstreak = 1\n");
		// A null network skips the login, so the map opens logged out.
		if (network != null)
		{
			Auth.Login(network);
		}
		LoadScene("WorldMap");
		Run(1.5f);
	}

	private void ShowWinPopup(string network)
	{
		OpenMap(network);
		Click("PlayButton");
		Run(1);
		Key(KeyCode.Escape);
		Run(0.5f);
		// The win popup is shown directly, without the level being played, and Run(4) lets it
		// settle before the tests click in it.
		WinLevelPopup.ShowPopup();
		Run(4);
	}

	/// <summary>
	/// The popup logs an error for each of its six slots that no friend is left for.
	/// </summary>
	private void AssertOnlyEmptySlotErrors()
	{
		Assert.All(PlayerLoop.Errors, e => Assert.StartsWith("Trying to add null friend to position", e));
	}

	private FriendButton[] PickButtons()
	{
		// The buttons come from the most recently added active popup, which is the one on top.
		return IngamePopup.popups.Last(p => p.IsActive()).GetComponentsInChildren<FriendButton>();
	}

	[Fact]
	public void F1LoginPopupLogsInAndTheFriendsArrive()
	{
		OpenMap(null);
		Assert.True(Auth.CanLogin());
		bool loggedIn = false;
		LoginPopup.ShowPopup(() => loggedIn = true);
		Run(1);
		Assert.Contains("Log in to play with your friends.", Show());
		Click("googleLoginButton");
		Run(1);
		Assert.True(loggedIn);
		Assert.False(Auth.CanLogin());
		Assert.Null(Find("LoginPopup"));
		Assert.Contains("Anna Berg", Show());
		AssertNoErrors();
	}

	[Fact]
	public void F2FriendsStandAtTheLevelAfterTheirLastOne()
	{
		// Each line reads uid | name | online | scores. Anna, with two Meadow scores, stands at
		// level 3, and Bob, whose only nonzero score is the first, stands at level 2. Me has no
		// scores and stands at level 1, and Cid's "-" places no button, so the count is 3.
		Write("Friends.txt", "me | Me | yes |\nf1 | Anna | yes | Meadow: 100 200\nf2 | Bob | no | Meadow: 300 0 0\nf3 | Cid | no | -\n");
		OpenMap();
		var places = Find("WorldMap").GetComponentsInChildren<FriendButtonUnity>()
			.ToDictionary(a => a.friendInfo.uid, a => a.GetComponentInParent<LevelButtonNew>().levelIndex);
		Assert.Equal(1, places["me"]);
		Assert.Equal(3, places["f1"]);
		Assert.Equal(2, places["f2"]);
		Assert.Equal(3, places.Count);
		AssertNoErrors();
	}

	[Fact]
	public void F3AskMassGiftAsksTheCheckedFriends()
	{
		OpenMap();
		AskMassGiftPopup.ShowPopup();
		Run(1);
		// Every friend starts checked. Uids are sorted because the button order is not fixed.
		Assert.Equal(new[] { "f1", "f2", "f3", "f4" }, PickButtons().Select(b => b.friendInfo.uid).OrderBy(u => u));
		Assert.All(PickButtons(), b => Assert.True(b.checkbox.value));
		// Clicking f2 unchecks it, so the request goes to the other three.
		Click("f2");
		Click("sendGiftsButton");
		Run(1);
		Assert.Contains("Gift request sent to 3 friends!", Show());
		string sent = GameServer.Sent().Single();
		// The single post reads "GIFT " followed by a comma-separated uid list. The list is sorted
		// before comparing because its order is not fixed.
		Assert.Equal(new[] { "f1", "f3", "f4" }, sent.Split(' ')[1].Split(',').OrderBy(u => u));
		Assert.StartsWith("GIFT ", sent);
		AssertOnlyEmptySlotErrors();
	}

	[Fact]
	public void F3WithoutFriendsTheInvitePopupsInviteTheCheckedOnes()
	{
		// Neither friend has progress, so no one can be asked for a gift and a message shows
		// instead of the popup.
		Write("Friends.txt", "me | Me | yes |\nf1 | Anna | yes | -\nf2 | Bob | no | -\n");
		OpenMap();
		AskMassGiftPopup.ShowPopup();
		Run(1);
		Assert.Contains("No friend to ask for a gift yet", Show());
		Assert.DoesNotContain(IngamePopup.popups, p => p is AskMassGiftPopup && p.IsActive());
		Click("InviteButton");
		Run(1);
		Assert.Equal(2, PickButtons().Length);
		// Clicking f1 unchecks it, so only f2 is invited.
		Click("f1");
		Click("sendGiftsButton");
		Run(1);
		Assert.Equal(new[] { "INVITE f2" }, GameServer.Sent());
		InviteFriendsSimplePopup.ShowPopup();
		Run(1);
		Click("inviteButton");
		Run(1);
		Assert.Equal(2, PickButtons().Length);
		PickAFriendPopup.ShowPopup();
		Run(1);
		Assert.Contains("Pick a friend first.", Show());
		AssertOnlyEmptySlotErrors();
	}

	[Fact]
	public void F4SharingTheDailyBonusWaitsForThePost()
	{
		// The empty server state makes the daily bonus show, together with its share button.
		OpenMap(server: "");
		Click("ShareButton");
		Run(0.5f);
		Assert.Contains("Sharing...", Show());
		// "Sharing..." stays up until the post completes, which happens within these two seconds.
		Run(2);
		Assert.DoesNotContain("Sharing...", Show());
		Assert.Equal(new[] { "SHARE I got my day 1 bonus!" }, GameServer.Sent());
		AssertNoErrors();
	}

	[Fact]
	public void F4SharingAWinAndTheLeaderboardOfTheLevel()
	{
		ShowWinPopup("google");
		// The player logged in with Google, so the Facebook share button is absent.
		Assert.Null(Find("ShareButtonFb"));
		Click("LeaderBoardsButton");
		Run(1);
		Assert.Contains("\"Leaderboard, level 1 1. Denis 310 2. Clara 300 3. Anna 250 4. Boris 120\"", Show());
		Click("CloseButton");
		Run(1);
		Click("ShareButtonGoogle");
		Run(0.5f);
		Assert.Contains("Sharing...", Show());
		Run(2);
		Assert.Equal(new[] { "SHARE I won level 1 with 0 stars!" }, GameServer.Sent());
		AssertNoErrors();
	}

	[Fact]
	public void F5TheDailyBonusOfTheStreakGoesToTheWalletThenTheGifts()
	{
		// Yesterday's day with streak 1 makes today day 2. The two queued ruby gifts are shown one
		// after the other after the bonus.
		Write("GameServer.txt", "day = " + Day(1) + "\nstreak = 1\ngift = RUBIES 37\ngift = RUBIES 5\n");
		LoadScene("WorldMap");
		// Balances are read before Run, so the bonus and gifts credited while the map starts are
		// part of the differences checked below.
		int gold = Wealth.Get(WealthType.GOLD);
		int rubies = Wealth.Get(WealthType.RUBIES);
		Run(1.5f);
		Assert.Contains("Day 2 in a row!", Show());
		Assert.Equal(new[] { "day-normal", "day-active", "day-passive", "day-passive", "day-passive", "day-passive", "day-passive" },
			Find("DailyBonusPopup").GetComponent<DailyBonusPopup>().Days.Select(d => d.GetComponent<UISprite>().spriteName));
		Assert.Contains("100 [gold]", Show());
		Assert.Equal(gold + 100, Wealth.Get(WealthType.GOLD));
		Assert.Null(Find("ShareButton"));
		Click("CloseButton");
		Run(1.5f);
		Assert.Contains("You got a gift: 37 [ruby]!", Show());
		// Both gifts (37 + 5 = 42) are already in the wallet while the first gift popup shows.
		Assert.Equal(rubies + 42, Wealth.Get(WealthType.RUBIES));
		// A second popup of the same kind opens on a live copy once the first has closed.
		Click("CloseButton");
		Run(1.5f);
		Assert.Contains("You got a gift: 5 [ruby]!", Show());
		Click("CloseButton");
		Run(1.5f);
		Assert.DoesNotContain("popup-dim", Show());
		// After reloading, the day counts as taken, so no bonus popup opens and the gold does not
		// grow again.
		LoadScene("WorldMap");
		Run(1.5f);
		Assert.Null(Find("DailyBonusPopup"));
		Assert.Equal(gold + 100, Wealth.Get(WealthType.GOLD));
		AssertNoErrors();
	}

	[Fact]
	public void F6RateLaterLeavesTheGameUnratedYesOpensTheStorePage()
	{
		OpenMap();
		Click("RateGameButton");
		Run(1);
		Click("CloseButton");
		Run(1);
		// Closing the rate popup leaves "rated" at 0, while the Yes button opens the store page
		// and sets it to 1.
		Assert.Equal(0, PlayerPrefs.GetInt("rated"));
		Click("RateGameButton");
		Run(1);
		Click("YesButton");
		Run(1);
		Assert.Equal(new[] { "market://details?id=com.example.tapburn" }, PlayerLoop.OpenedUrls);
		Assert.Equal(1, PlayerPrefs.GetInt("rated"));
		AssertNoErrors();
	}

	[Fact]
	public void RandomFriendsPoolTakesOnlineFriendsFirst()
	{
		// Builds nine friends, f1 to f9, of whom the first seven are online. The six slots fill
		// with distinct online friends, so no empty-slot error is logged.
		Write("Friends.txt", "me | Me | yes |\n" + string.Concat(Enumerable.Range(1, 9).Select(i => "f" + i + " | F" + i + " | " + (i <= 7 ? "yes" : "no") + " | Meadow: 10\n")));
		OpenMap();
		AskMassGiftPopup.ShowPopup();
		Run(1);
		Assert.Equal(6, PickButtons().Length);
		Assert.All(PickButtons(), b => Assert.True(b.friendInfo.online));
		Assert.Equal(6, PickButtons().Select(b => b.friendInfo.uid).Distinct().Count());
		AssertNoErrors();
	}

	[Fact]
	public void WinSidePanelShowsTheLoginThenTheFriendsScoresAndHidesWithoutAnAccount()
	{
		// The player is logged out, so the side panel offers a login and shows no scores or
		// leaderboard button.
		ShowWinPopup(null);
		Assert.NotNull(Find("loginButton"));
		Assert.Null(Find("friendScores"));
		Assert.Null(Find("LeaderBoardsButton"));
		// The login fills the scores in place, with no frame in between.
		Click("facebookLoginButton");
		Assert.Null(Find("loginButton"));
		Assert.StartsWith("1. Denis 310\n", Find("scoresLabel").GetComponent<UILabel>().text);
		Assert.NotNull(Find("sidePanel"));
		// Emptying the friends file and calling SetLevel again rereads the friends, and with none
		// the side panel is hidden.
		Write("Friends.txt", "");
		Find("WinLevelPopup").GetComponent<WinLevelPopup>().SetLevel(The.level);
		Assert.Null(Find("sidePanel"));
		AssertNoErrors();
	}
}
