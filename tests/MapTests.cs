/*
 * Drives the world map as the player does and checks what it draws and stores: page labels, level
 * buttons with locks and stars, the player's and friends' avatars, the campaign choice and unlock
 * popups, and saved progress. Pages hold three levels and run across Meadow into Castle. Tests
 * seed state through files in dataPath and through ProgressLogic, and read labels back by object
 * name.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	private string Text(string name)
	{
		return Find(name).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// Whether the child at "Object/child" is switched on.
	/// </summary>
	private bool Shown(string path)
	{
		// The part before the first slash names a root object and the rest is a child path under
		// it; activeSelf reads the child's own flag, not its parents'.
		return Find(path.Split('/')[0]).transform.Find(path.Substring(path.IndexOf('/') + 1)).gameObject.activeSelf;
	}

	private static IngamePopup Top()
	{
		return IngamePopup.GetLastVisiblePopup();
	}

	private static int LastPage(Campaign campaign)
	{
		// Zero-based index of the last page: with seven levels, (7 - 1) / 3 gives 2, for pages 0
		// to 2.
		return (CampaignConfig.GetCampaign(campaign).LevelCount - 1) / 3;
	}

	private void ClickTimes(string name, int times)
	{
		for (int i = 0; i < times; i++)
		{
			Click(name);
		}
	}

	private static void CompleteMeadow(int stars)
	{
		foreach (LevelConfig level in CampaignConfig.GetCampaign(Campaign.Meadow).Levels)
		{
			// Each Meadow level is marked done with exactly the score its star count needs, so 1
			// gives the lowest passing scores.
			ProgressLogic.SetLevelCompleted(Campaign.Meadow, level.Index, level.GetNeededScoreFor(stars));
		}
	}

	[Fact]
	public void M1_MapStartsOnFirstCampaignAndPlayOpensNextLevel()
	{
		// The friends file holds only the player's own line; after the login MyAvatar stands on
		// Level1.
		File.WriteAllText(Path.Combine(dataPath, "Friends.txt"), "me | Me | yes |\n");
		Services.SocialNetwork.Login("vk");
		StartGame();
		Assert.True(File.Exists(Path.Combine(dataPath, "progress.json")));
		// The label reads campaign name, current page and last page, starting on Meadow's page 0.
		Assert.Equal("Meadow 0/" + LastPage(Campaign.Meadow), Text("campaignName"));
		Assert.Equal("1", Find("Level1").GetComponent<LevelButtonNewNGUI>().numberLabel.text);
		Assert.False(Shown("Level1/lockIcon"));
		Assert.True(Shown("Level2/lockIcon"));
		Assert.NotNull(Find("Level1").transform.Find("MyAvatar"));
		Assert.NotNull(Find("verticalScrollBar"));
		Assert.Null(Find("horizontalScrollBar"));
		Assert.Equal("Level 1", Text("levelLabel"));
		Assert.Contains("Map", PlayerLoop.Sounds);
		Click("PlayButton");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(1, The.level.IndexTotal);
		// Completing level 1 moves the player on, and the map is reloaded to show it.
		ProgressLogic.SetLevelCompleted(Campaign.Meadow, 1, 1);
		LoadScene("WorldMap");
		// My avatar comes over from the level it stood on to the next one.
		Assert.True(Find("Level2").transform.Find("MyAvatar").position.x < Find("Level2").transform.position.x);
		Click("Close");
		Assert.Equal("Menu", Application.loadedLevelName);
		AssertNoErrors();
	}

	[Fact]
	public void M2_PagesCrossCampaignsAndALevelButtonOpensItsLevel()
	{
		StartGame();
		int last = LastPage(Campaign.Meadow);
		// These clicks reach Meadow's final page, and one more crosses into Castle, whose first
		// level is locked.
		ClickTimes("nextPage", last);
		Assert.Equal("Meadow " + last + "/" + last, Text("campaignName"));
		Click("nextPage");
		Assert.Equal("Castle 0/" + LastPage(Campaign.Castle), Text("campaignName"));
		Assert.True(Shown("Level1/lockIcon"));
		Click("prevPage");
		Assert.Equal("Meadow " + last + "/" + last, Text("campaignName"));
		// One click more than needed shows that prevPage stops at Meadow's page 0.
		ClickTimes("prevPage", last + 1);
		Assert.Equal("Meadow 0/" + last, Text("campaignName"));
		WorldMapPopup.ShowPopup(Campaign.Meadow);
		// After both calls the popup on top shows Castle, with three level buttons counting
		// inactive ones.
		WorldMapPopup.ShowPopup(Campaign.Castle);
		Run(1);
		Assert.IsType<WorldMapPopup>(Top());
		Assert.Equal(3, Top().GetComponentsInChildren<LevelButtonNewNGUI>(true).Length);
		Assert.Equal("Castle 0/" + LastPage(Campaign.Castle), Text("campaignName"));
		Click("CloseCross");
		Run(1);
		// Level2 is still locked, so the click keeps the map; Level1 on the Meadow page opens
		// Meadow 1.
		Click("Level2");
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Click("Level1");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(Campaign.Meadow, The.level.Campaign);
		Assert.Equal(1, The.level.Index);
		AssertNoErrors();
	}

	[Fact]
	public void M3_CampaignSelectionShowsLocksStarsAndStartsACampaign()
	{
		StartGame();
		// Level 1 is scored for two stars; the label sets them against three per level.
		ProgressLogic.SetLevelCompleted(Campaign.Meadow, 1, CampaignConfig.GetCampaign(Campaign.Meadow).Levels[0].GetNeededScoreFor(2));
		Click("CampaignsButton");
		// The player refuses a click on a popup that is still opening.
		Assert.Contains("still opening", Host.Execute("click CloseCross"));
		Run(1);
		Assert.True(Shown("Meadow/enabledPanel"));
		Assert.True(Shown("Castle/disabledPanel"));
		Assert.Equal("Meadow: 2/" + CampaignConfig.GetCampaign(Campaign.Meadow).LevelCount * 3 + " [star]", Text("stars"));
		Click("Meadow");
		Run(2);
		Assert.IsType<WorldMapPopup>(Top());
		Assert.StartsWith("Meadow 0/", Text("campaignName"));
		Click("CloseCross");
		Run(1);
		CompleteMeadow(1);
		Click("CampaignsButton");
		Run(1);
		Assert.True(Shown("Castle/enabledPanel"));
		// Completing Meadow with one star enables Castle without unlocking it, so its button opens
		// the unlock popup.
		Click("Castle");
		Run(2);
		Assert.IsType<CampaignUnlockPopup>(Top());
		AssertNoErrors();
	}

	[Fact]
	public void M4_UnlockPopupShowsCountsSendsForStarsAndSellsTheUnlocker()
	{
		StartGame();
		CompleteMeadow(1);
		LoadScene("WorldMap");
		ClickTimes("nextPage", LastPage(Campaign.Meadow) + 1);
		Click("Level1");
		Run(1);
		Assert.IsType<CampaignUnlockPopup>(Top());
		Assert.Equal("Stars: " + ProgressLogic.GetTotalStars() + " of 10", Text("starPanelName"));
		Assert.Equal("Friends: 0 of 3", Text("friendsPanelName"));
		Click("CloseCross");
		Run(1);
		LevelRequirements castleRequirements = CampaignConfig.GetCampaign(Campaign.Castle).levelRequirements;
		// Castle's requirements are swapped for 50 rubies to show the ruby panel, then put back so
		// later steps see the originals.
		CampaignConfig.GetCampaign(Campaign.Castle).levelRequirements = new LevelRequirements(ruby: 50);
		Click("Level1");
		Run(1);
		Assert.Equal("Rubies: 0 of 50", Text("rubyPanelName"));
		CampaignConfig.GetCampaign(Campaign.Castle).levelRequirements = castleRequirements;
		Click("StarsButton");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(1, The.level.IndexTotal);
		LoadScene("WorldMap");
		ClickTimes("nextPage", LastPage(Campaign.Meadow) + 1);
		Click("Level1");
		Run(1);
		Click("BuyCampaignButton");
		Run(1);
		Assert.IsType<BuyScreenNew>(Top());
		Click("CloseCross");
		Run(1);
		// Given exactly the unlocker price, the purchase spends every ruby and unlocks Castle.
		Wealth.Add(WealthType.RUBIES, RubySetup.CampaignUnlockerPrice);
		Click("BuyCampaignButton");
		Assert.Equal(0, Wealth.Get(WealthType.RUBIES));
		Assert.Equal(UnlockState.Unlocked, ProgressLogic.GetCampaignUnlockState(Campaign.Castle));
		// The premium request reaches the store, but premium stays off and a PaymentErrorPopup is
		// active while WorldMapPopup is still the last visible popup.
		Click("VipButton");
		Run(2);
		Assert.Contains("premium_account", Services.Store.Requests);
		Assert.False(The.progress.premium);
		Assert.Contains(IngamePopup.popups, popup => popup is PaymentErrorPopup && popup.IsActive());
		Assert.IsType<WorldMapPopup>(Top());
		Assert.False(Shown("Level1/lockIcon"));
		// Errors are checked here because the step below logs some on purpose.
		AssertNoErrors();
		// A campaign the setup does not have still opens the popup.
		CampaignUnlockPopup.ShowPopup(Campaign.None, null, null);
		Run(1);
		Assert.IsType<CampaignUnlockPopup>(Top());
		Assert.All(PlayerLoop.Errors, e => Assert.StartsWith("CampaignSetup not contains", e));
	}

	[Fact]
	public void M5_AWonLevelKeepsItsBestAndCheatsWorkWhenOn()
	{
		StartGame();
		The.level = CampaignConfig.GetCampaign(Campaign.Meadow).Levels[1];
		LoadScene("Game");
		Run(3.5f);
		Tap(1, 1);
		Run(2);
		Tap(6, 4);
		Run(6.5f);
		int best = ProgressLogic.GetLevelScores(Campaign.Meadow, 2);
		Assert.True(best > 0);
		Click("NextButton");
		Assert.Equal(3, The.level.Index);
		// A lower score afterwards must not replace the stored best.
		ProgressLogic.SetLevelCompleted(Campaign.Meadow, 2, 1);
		Assert.Equal(best, ProgressLogic.GetLevelScores(Campaign.Meadow, 2));
		LoadScene("WorldMap");
		Assert.Equal(ProgressLogic.GetStars(CampaignConfig.GetCampaign(Campaign.Meadow).Levels[1]) > 0, Shown("Level2/stars"));
		Assert.False(Shown("Level3/lockIcon"));
		// Without cheats F11 changes nothing; once GlobalSetup.cheats is on, it completes every
		// campaign and the map moves to Castle with its scroll bar at 1.
		Key(KeyCode.F11);
		Frame();
		Assert.False(ProgressLogic.IsCampaignCompleted(Campaign.Meadow));
		GlobalSetup.cheats = true;
		Key(KeyCode.F11);
		Frame();
		Assert.True(ProgressLogic.IsGameCompleted());
		Assert.StartsWith("Castle", Text("campaignName"));
		Assert.Equal(1f, Find("verticalScrollBar").GetComponent<UIScrollBar>().value);
		Click("TechnicalHelp");
		Run(1);
		Assert.Contains("Castle=UNlocked,Completed,Available,Stars=9", Show());
		Key(KeyCode.F4);
		Frame();
		Key(KeyCode.F6);
		// The.progress is cleared so that the count after F4 and F6 comes from what
		// LoadSaveOrCreateNew loads or creates.
		The.progress = null;
		Saves.LoadSaveOrCreateNew();
		Assert.Equal(0, ProgressLogic.GetTotalCompletedLevelsCount(The.progress));
		AssertNoErrors();
	}

	[Fact]
	public void NextPageStopsOnTheLastPageOfTheLastCampaignAndPrevOnTheFirst()
	{
		StartGame();
		Click("prevPage");
		Assert.Equal("Meadow 0/" + LastPage(Campaign.Meadow), Text("campaignName"));
		// Reaching Castle's last page takes LastPage(Meadow) + LastPage(Castle) + 1 clicks, so two
		// clicks go past it and must leave it in place.
		ClickTimes("nextPage", LastPage(Campaign.Meadow) + LastPage(Campaign.Castle) + 3);
		Assert.Equal("Castle " + LastPage(Campaign.Castle) + "/" + LastPage(Campaign.Castle), Text("campaignName"));
		Assert.Null(Find("Level" + (CampaignConfig.GetCampaign(Campaign.Castle).LevelCount + 1)));
	}

	[Fact]
	public void FriendsSitOnceOnTheButtonNearestTheLevelAfterTheirLast()
	{
		// Bob, with one Meadow score, sits on Level2, the level after his last.
		File.WriteAllText(Path.Combine(dataPath, "Friends.txt"), "me | Me | yes |\na | Ann | yes | Meadow: 300 200\n"
			+ "b | Bob | no | Meadow: 100\nc | Cid | no | Meadow: 90 90 90 90; Castle: 0\nd | Dan | no | Meadow: 90 90 90\n");
		Services.SocialNetwork.Login("vk");
		StartGame();
		Assert.Equal("Bob", Find("Level2").GetComponentInChildren<FriendButtonUnity>().nameLabel.text);
		Assert.Equal(2, Find("Level3").GetComponentsInChildren<FriendButtonUnity>().Length);
		// A second delivery of friends still leaves four buttons, so no friend is placed twice.
		WorldMapLogic.GetInstance().OnFriendsReceived();
		Assert.Equal(4, Find("map").GetComponentsInChildren<FriendButtonUnity>().Length);
		Click("nextPage");
		Assert.Equal("Dan", Find("map").GetComponentsInChildren<FriendButtonUnity>().Single().nameLabel.text);
		Click("prevPage");
		Assert.Equal(2, Find("Level3").GetComponentsInChildren<FriendButtonUnity>().Length);
		Assert.Equal(4, Find("map").GetComponentsInChildren<FriendButtonUnity>().Length);
		AssertNoErrors();
	}

	// The friends and the stars requirements, which M3 and M4 (the bought unlocker) do not meet.
	[Fact]
	public void CampaignRequirementsAreMetByFriendsOrByStars()
	{
		StartGame();
		CompleteMeadow(1);
		Services.SocialNetwork.Login("vk");
		Assert.Equal(UnlockState.Unlocked, ProgressLogic.GetCampaignUnlockState(Campaign.Castle));
		// With the session file removed, the second check rests on the three-star scores.
		File.Delete(Path.Combine(dataPath, "SocialSession.txt"));
		CompleteMeadow(3);
		Assert.Equal(UnlockState.Unlocked, ProgressLogic.GetCampaignUnlockState(Campaign.Castle));
		Assert.Equal(Campaign.Castle, ProgressLogic.GetMaxUnlockedCampaign());
	}

}
