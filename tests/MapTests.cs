using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	private string Text(string name)
	{
		return Find(name).GetComponent<UILabel>().text;
	}

	private bool Shown(string path)
	{
		GameObject button = Find(path.Split('/')[0]);
		return button.transform.Find(path.Substring(path.IndexOf('/') + 1)).gameObject.activeSelf;
	}

	private static int LevelCount(Campaign campaign)
	{
		return CampaignConfig.GetCampaign(campaign).LevelCount;
	}

	private static void CompleteMeadow(int stars)
	{
		foreach (LevelConfig level in CampaignConfig.GetCampaign(Campaign.Meadow).Levels)
		{
			ProgressLogic.SetLevelCompleted(Campaign.Meadow, level.Index, level.GetNeededScoreFor(stars));
		}
	}

	[Fact]
	public void M1_MapStartsOnFirstCampaignAndPlayOpensNextLevel()
	{
		StartGame();
		Assert.True(File.Exists(Path.Combine(dataPath, "progress.json")));
		Assert.Equal("Meadow 0/" + (LevelCount(Campaign.Meadow) - 1) / 3, Text("campaignName"));
		Assert.Equal("1", Find("Level1").GetComponent<LevelButtonNewNGUI>().numberLabel.text);
		Assert.False(Shown("Level1/lockIcon"));
		Assert.True(Shown("Level2/lockIcon"));
		Assert.NotNull(Find("verticalScrollBar"));
		Assert.Null(Find("horizontalScrollBar"));
		Assert.Equal("Level 1", Text("levelLabel"));
		Assert.Contains("Map", PlayerLoop.Sounds);
		Click("PlayButton");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(1, The.level.IndexTotal);
		LoadScene("WorldMap");
		Click("Close");
		Assert.Equal("Menu", Application.loadedLevelName);
		AssertNoErrors();
	}

	[Fact]
	public void M2_PagesCrossCampaignsAndALevelButtonOpensItsLevel()
	{
		StartGame();
		int lastPage = (LevelCount(Campaign.Meadow) - 1) / 3;
		for (int page = 0; page < lastPage; page++)
		{
			Click("nextPage");
		}
		Assert.Equal("Meadow " + lastPage + "/" + lastPage, Text("campaignName"));
		Click("nextPage");
		Assert.StartsWith("Castle 0/", Text("campaignName"));
		Assert.True(Shown("Level1/lockIcon"));
		Click("prevPage");
		Assert.Equal("Meadow " + lastPage + "/" + lastPage, Text("campaignName"));
		for (int page = 0; page < lastPage; page++)
		{
			Click("prevPage");
		}
		Click("prevPage");
		Assert.Equal("Meadow 0/" + lastPage, Text("campaignName"));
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
		ProgressLogic.SetLevelCompleted(Campaign.Meadow, 1, CampaignConfig.GetCampaign(Campaign.Meadow).Levels[0].GetNeededScoreFor(2));
		Click("CampaignsButton");
		Run(1);
		Assert.True(Shown("Meadow/enabledPanel"));
		Assert.True(Shown("Castle/disabledPanel"));
		Assert.Equal("Meadow: 2/" + LevelCount(Campaign.Meadow) * 3 + " [star]", Text("stars"));
		Click("Meadow");
		Run(2);
		Assert.IsType<WorldMapPopup>(IngamePopup.GetLastVisiblePopup());
		Assert.Contains("\"Meadow 0/", Show().Split("[scene")[0]);
		CompleteMeadow(1);
		Click("CampaignsButton");
		Run(1);
		Click("Castle");
		Run(2);
		Assert.IsType<CampaignUnlockPopup>(IngamePopup.GetLastVisiblePopup());
		AssertNoErrors();
	}

	[Fact]
	public void M4_UnlockPopupShowsCountsAndOpensTheCampaign()
	{
		StartGame();
		CompleteMeadow(1);
		LoadScene("WorldMap");
		Click("nextPage");
		Click("Level1");
		Run(1);
		int stars = LevelCount(Campaign.Meadow);
		Assert.Equal("Stars: " + stars + " of 10", Text("starPanelName"));
		Assert.StartsWith("Friends: ", Text("friendsPanelName"));
		Click("BuyCampaignButton");
		Run(1);
		Assert.NotEqual(UnlockState.Unlocked, ProgressLogic.GetCampaignUnlockState(Campaign.Castle));
		The.progress.rubies = RubySetup.CampaignUnlockerPrice;
		Click("CloseCross");
		Run(1);
		Click("Level1");
		Run(1);
		Click("BuyCampaignButton");
		Assert.True(ProgressLogic.HasArtifact(ArtifactKind.UnlockerRuby));
		Assert.Equal(UnlockState.Unlocked, ProgressLogic.GetCampaignUnlockState(Campaign.Castle));
		Click("StarsButton");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(1, The.level.IndexTotal);
		AssertNoErrors();
	}

	[Fact]
	public void M5_AWonLevelKeepsItsBestAndCheatsCompleteTheGame()
	{
		StartGame();
		LevelConfig first = CampaignConfig.GetCampaign(Campaign.Meadow).Levels[0];
		ProgressLogic.SetLevelCompleted(Campaign.Meadow, 1, first.GetNeededScoreFor(3));
		ProgressLogic.SetLevelCompleted(Campaign.Meadow, 1, first.GetNeededScoreFor(1));
		LoadScene("WorldMap");
		Assert.Equal(first.GetNeededScoreFor(3), ProgressLogic.GetLevelScores(Campaign.Meadow, 1));
		Assert.True(Shown("Level1/stars"));
		Assert.False(Shown("Level2/lockIcon"));
		Assert.True(Shown("Level3/lockIcon"));
		Key(KeyCode.F11);
		Frame();
		Assert.Equal("Meadow 0/" + (LevelCount(Campaign.Meadow) - 1) / 3, Text("campaignName"));
		GlobalSetup.cheats = true;
		Key(KeyCode.F11);
		Frame();
		Assert.True(ProgressLogic.IsGameCompleted());
		Assert.StartsWith("Castle", Text("campaignName"));
		Assert.Equal(1f, Find("verticalScrollBar").GetComponent<UIScrollBar>().value);
		Click("TechnicalHelp");
		Run(1);
		Assert.Contains("Meadow=UNlocked,Completed,Available", Show());
		AssertNoErrors();
	}
}
