/*
 * Plays the game board through GameTest's helpers: a test loads a shipped level with Play or a
 * written board with LoadText or PlayText, taps cells by column and row, runs simulated time, and
 * then reads the grid through Piece and the game logic's score, moves, counts, sounds and popups.
 * Coordinates and expected values are tied to the layouts of the shipped levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
	/// <summary>
	/// A shipped level from the map's start, played once its mission popup has closed itself.
	/// </summary>
	private void Play(Campaign campaign, int index)
	{
		StartGame();
		// Levels is indexed from zero, so Play(Campaign.Meadow, 1) loads Levels[0].
		The.level = CampaignConfig.GetCampaign(campaign).Levels[index - 1];
		LoadScene("Game");
		Run(3.5f);
	}

	/// <summary>
	/// A level of the test's own, loaded from the map's start.
	/// </summary>
	private void LoadText(string text)
	{
		StartGame();
		// This header gives every text level five moves, the colors Green and Blue and a stars
		// line, and only the first parsed level is used.
		The.level = LevelConfig.Parse("level\nmoves 5\ncolors Green Blue\nstars 1 2 3\n" + text)[0];
		The.level.Campaign = Campaign.Meadow;
		The.level.Index = 1;
		// No time runs here, so the mission popup is still up when this returns.
		LoadScene("Game");
	}

	private void PlayText(string text)
	{
		LoadText(text);
		Run(3.5f);
	}

	private static CandyObject Piece(int column, int row)
	{
		// Null for an empty cell; a Quad is returned by each of its four cells.
		return The.gameLogic.GetCell(column, row).candy;
	}

	private static bool Shown<T>()
	{
		// A closed persistent popup can stay in the list, hence the IsActive check.
		return IngamePopup.popups.Exists(p => p is T && p.IsActive());
	}

	[Fact]
	public void B1_ShippedLevelsBuildEveryPieceAndContent()
	{
		StartGame();
		HashSet<ItemKind> kinds = new HashSet<ItemKind>();
		HashSet<CellKind> contents = new HashSet<CellKind>();
		bool cage = false, collector = false, gap = false, hole = false;
		foreach (Campaign campaign in new[] { Campaign.Meadow, Campaign.Castle })
		{
			foreach (LevelConfig level in CampaignConfig.GetCampaign(campaign).Levels)
			{
				The.level = level;
				LoadScene("Game");
				foreach (Cell cell in The.gameLogic.cells)
				{
					// Empty cells add ItemKind.None, so None counts toward the enum total asserted
					// below.
					kinds.Add(cell.candy == null ? ItemKind.None : cell.candy.GetKind());
					contents.Add(cell.content.GetCellKind());
					cage |= cell.candy != null && cell.candy.cage;
					collector |= cell.collector;
					gap |= cell.cellConfig.isPassable;
					hole |= !cell.cellConfig.isAvalable && !cell.cellConfig.isPassable;
				}
			}
		}
		Assert.Equal(Enum.GetValues(typeof(ItemKind)).Length, kinds.Count);
		Assert.Equal(11, contents.Count);
		Assert.True(cage && collector && gap && hole);
		// The scene still holds the last level loaded, the final Castle level, whose cell 3,3 is a
		// Lock showing 5.
		Assert.Equal("5", ((Lock)Piece(3, 3)).text.text);
		Assert.True(Shown<MissionPopup>());
		Assert.Contains("\"Collect 15 blue candies\"", Show());
		AssertNoErrors();
	}

	[Fact]
	public void B2_GroupBurnsScoresAndRefills()
	{
		Play(Campaign.Meadow, 1);
		CandyObject above = Piece(0, 4);
		Tap(1, 5);
		Assert.Equal(30, (int)The.gameLogic.score);
		Assert.Equal(14, The.gameLogic.movesLeft);
		Assert.Contains("destroy-of-normal-candy", PlayerLoop.Sounds);
		Run(2);
		// The piece from row 4 ends in row 5, so pieces fall toward higher row numbers.
		Assert.Same(above, Piece(0, 5));
		Assert.All(The.gameLogic.cells.Cast<Cell>(), cell => Assert.NotNull(cell.candy));
		Assert.Contains("\"Moves: 14\"", Show());
		AssertNoErrors();
	}

	[Fact]
	public void B3_BombAndSpringGoOffAlone()
	{
		Play(Campaign.Meadow, 2);
		CandyObject corner = Piece(0, 0), nextBombNeighbour = Piece(3, 3);
		// The count rises on the tap itself, but the blast's kills show only after the 0.2 second
		// run.
		Tap(1, 1);
		Assert.Equal(2, The.gameLogic.collected[0]);
		Run(0.2f);
		Assert.True(corner.killed && nextBombNeighbour.killed);
		Run(3);
		// Captured before the tap, since refilled cells later hold other pieces.
		List<CandyObject> row = Enumerable.Range(0, 8).Select(c => Piece(c, 1)).ToList();
		Tap(6, 1);
		Assert.All(row, piece => Assert.True(piece.killed));
		AssertNoErrors();
	}

	[Fact]
	public void B4_LaserBalloonAndQuadBurnWithinAGroup()
	{
		Play(Campaign.Meadow, 2);
		CandyObject quad = Piece(4, 4);
		Tap(6, 4);
		Assert.True(quad.killed);
		// The quad also covered 5,5, so that cell must no longer return it.
		Assert.NotSame(quad, Piece(5, 5));
		Run(2);
		CandyObject farPurple = Piece(2, 0);
		Tap(6, 7);
		Assert.True(farPurple.killed);
		Run(2);
		List<CandyObject> swept = Enumerable.Range(1, 7).Select(c => Piece(c, 4)).ToList();
		Tap(0, 5);
		Run(0.1f);
		Assert.All(swept, piece => Assert.True(piece.killed));
		AssertNoErrors();
	}

	[Fact]
	public void B5_NeighboursOfABurnBreakAndTheLockCountsDown()
	{
		Play(Campaign.Meadow, 3);
		CandyObject creme = Piece(1, 5), toy = Piece(3, 5), gold = Piece(1, 7), emptyCage = Piece(0, 6), lockPiece = Piece(7, 3);
		// Not every neighbour dies: two of them change kind and one only loses its cage.
		Tap(2, 6);
		Assert.True(creme.killed && toy.killed && gold.killed && emptyCage.killed);
		Assert.Equal(ItemKind.Creme, Piece(2, 5).GetKind());
		Assert.Equal(ItemKind.Gold2Creme, Piece(2, 7).GetKind());
		Assert.False(Piece(4, 6).cage);
		// The lock's kill waits for time to run, unlike the neighbours above.
		Run(0.1f);
		Assert.True(lockPiece.killed);
		Run(2);
		CandyObject obstacle = Piece(4, 2);
		Tap(5, 2);
		Run(0.2f);
		Assert.True(obstacle.killed);
		Assert.Equal(ItemKind.StaticObstacle, Piece(6, 2).GetKind());
		AssertNoErrors();
	}

	[Fact]
	public void B6_JellyUnderABurnLosesALayer()
	{
		Play(Campaign.Meadow, 4);
		Tap(1, 6);
		// 1,6 keeps Jelly while its neighbours lose theirs, so one burn peels one layer.
		Assert.Equal(CellKind.None, The.gameLogic.GetCell(0, 6).content.GetCellKind());
		Assert.Equal(CellKind.Jelly, The.gameLogic.GetCell(1, 6).content.GetCellKind());
		Assert.Equal(CellKind.None, The.gameLogic.GetCell(2, 6).content.GetCellKind());
		Assert.Contains("collected-toy", PlayerLoop.Sounds);
		AssertNoErrors();
	}

	[Fact]
	public void B7_HarvestPetBoxAndWaterCollect()
	{
		Play(Campaign.Castle, 1);
		Tap(2, 5);
		Run(2);
		Assert.Equal(1, The.gameLogic.collected[0]);
		Tap(4, 3);
		Run(2);
		// A cell may be empty mid-fall, so null is checked before GetKind.
		Assert.Contains(Enumerable.Range(0, 7), row => Piece(4, row) != null && Piece(4, row).GetKind() == ItemKind.Harvest);
		Play(Campaign.Castle, 2);
		CandyObject cagedKey = Piece(5, 2);
		Tap(1, 5);
		Run(1);
		Assert.True(The.gameLogic.waterFlow.IsFlooded(6, 0));
		Assert.Equal(new[] { 1, 1 }, The.gameLogic.collected);
		Assert.False(cagedKey.killed);
		AssertNoErrors();
	}

	[Fact]
	public void B8_HintPulsesTheGroupAndAStuckBoardIsShuffled()
	{
		Play(Campaign.Meadow, 1);
		CandyObject red = Piece(1, 5);
		Vector3 scale = red.transform.localScale;
		// Six idle seconds let the hint rescale the piece; the tap must restore its exact starting
		// scale.
		Run(6);
		Assert.NotEqual(scale, red.transform.localScale);
		Tap(4, 0);
		Assert.Equal(scale, red.transform.localScale);
		// No two equal letters touch across or down, so nothing can burn; within four seconds each
		// original piece is killed and every cell is refilled.
		LoadText("generate false\nrow rgb\nrow gbr\nrow brg\n");
		List<CandyObject> stuck = The.gameLogic.cells.Cast<Cell>().Select(cell => cell.candy).ToList();
		Run(4);
		Assert.All(stuck, piece => Assert.True(piece.killed));
		Assert.All(The.gameLogic.cells.Cast<Cell>(), cell => Assert.NotNull(cell.candy));
		AssertNoErrors();
	}

	[Fact]
	public void B9_BoosterHitsTheNextTappedCell()
	{
		Play(Campaign.Meadow, 1);
		GlobalLogic.BuyBooster(SpellKind.Hammer, 1);
		The.gameLogic.CastBooster(SpellKind.Hammer);
		Assert.Equal(0, GlobalLogic.GetBoosterCount(SpellKind.Hammer));
		CandyObject target = Piece(3, 3);
		Tap(3, 3);
		Assert.True(target.killed);
		// The hammer's hit spends no move and clears CustomTouch.
		Assert.Equal(15, The.gameLogic.movesLeft);
		Assert.Null(The.gameLogic.CustomTouch);
		AssertNoErrors();
	}

	[Fact]
	public void B10_LevelEndsInWinLossOrQuit()
	{
		Play(Campaign.Meadow, 2);
		// The taps of B3 and B4 win Meadow 2.
		Tap(1, 1);
		Run(2);
		Tap(6, 4);
		Run(2.5f);
		Assert.True(Shown<PreWinLevelPopup>());
		Run(4);
		Assert.True(Shown<WinLevelPopup>());
		Assert.Equal((int)The.gameLogic.score, ProgressLogic.GetLevelScores(Campaign.Meadow, 2));
		Play(Campaign.Castle, 3);
		// Castle 3 has a one minute clock, so 61 seconds lose it.
		Run(61);
		Assert.True(Shown<LiveLostPopup>());
		Run(3);
		Assert.True(Shown<LoseLevelPopup>());
		Play(Campaign.Meadow, 1);
		Key(KeyCode.Escape);
		Frame();
		Assert.True(Shown<QuitMissionPopup>());
		AssertNoErrors();
	}

	[Fact]
	public void TwoPieceGroupDoesNotBurn()
	{
		Play(Campaign.Meadow, 1);
		CandyObject piece = Piece(4, 0);
		Tap(4, 0);
		Assert.False(piece.killed);
		Assert.Equal(15, The.gameLogic.movesLeft);
		Assert.Contains("wrong-click", PlayerLoop.Sounds);
		AssertNoErrors();
	}

	[Fact]
	public void LockedPieceIsKilledOnUnlock()
	{
		Play(Campaign.Meadow, 3);
		CandyObject creme = Piece(1, 5);
		// The locked piece outlives the burn that kills it in B5; Unlock kills it with no time
		// run.
		creme.Lock();
		Tap(2, 6);
		Assert.Same(creme, Piece(1, 5));
		creme.Unlock();
		Assert.True(creme.killed);
		Assert.Null(Piece(1, 5));
		AssertNoErrors();
	}

	[Fact]
	public void QuadCoversAndFallsAsFourCells()
	{
		// With generate false nothing refills, so the quad drops from 0,0 to top-left 0,2 and
		// leaves 0,0 and 0,1 empty.
		PlayText("generate false\ndef Q Quad Red\nrow Q0g\nrow 00b\nrow 00g\nrow 00b\n");
		Run(2);
		CandyObject quad = Piece(0, 2);
		Assert.Equal(ItemKind.Quad, quad.GetKind());
		Assert.All(new[] { Piece(1, 2), Piece(0, 3), Piece(1, 3) }, piece => Assert.Same(quad, piece));
		Assert.Null(Piece(0, 0));
		Assert.Null(Piece(0, 1));
		AssertNoErrors();
	}

	[Fact]
	public void DiagonalFallsAlternateSides()
	{
		// The obstacle blocks column 1, so blue slides right to 2,2 and green then slides left to
		// 0,2.
		PlayText("generate false\ndef g Harvest Green\ndef b Harvest Blue\ndef s StaticObstacle\nrow 0g0\nrow 0b0\nrow 0s0\n");
		Run(3);
		Assert.Equal(ColorKind.Blue, Piece(2, 2).GetColor());
		Assert.Equal(ColorKind.Green, Piece(0, 2).GetColor());
		AssertNoErrors();
	}

	[Fact]
	public void WaterStopsAtACreme()
	{
		PlayText("generate false\ndef w water\ndef c Creme\nrow wbbbgcg\nrow ggyyycy\n");
		// The water spreads after the burn in row 0 but stops before column 6, at the Creme
		// column.
		Tap(2, 0);
		Assert.True(The.gameLogic.waterFlow.IsFlooded(4, 1));
		Assert.False(The.gameLogic.waterFlow.IsFlooded(6, 0));
		Assert.False(The.gameLogic.waterFlow.IsFlooded(6, 1));
		AssertNoErrors();
	}
}
