using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board engine of the Game scene. It builds the cells of The.level and, each frame while no
/// piece holds a lock, fires queued activations, lets pieces fall and generators refill. Once the
/// board has settled it ends the level, reshuffles a board with no group, or shows a hint.
/// </summary>
public class GameLogic : MonoBehaviour
{
	public struct XY
	{
		public int x;

		public int y;

		public XY(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public static readonly XY[] Neighbours4 = { new XY(0, -1), new XY(1, 0), new XY(0, 1), new XY(-1, 0) };

	public static readonly XY[] Neighbours8 = { new XY(-1, -1), new XY(0, -1), new XY(1, -1), new XY(-1, 0), new XY(1, 0), new XY(-1, 1), new XY(0, 1), new XY(1, 1) };

	private const float HintDelay = 5f;

	/// <summary>
	/// Quiet time after the last landing, kill or new piece before the board counts as settled.
	/// </summary>
	private const float SettleDelay = 0.5f;

	public ScorePanel scorePanel;

	internal Cell[,] cells;

	internal int MaxSize;

	internal int currentSectionIndex;

	internal int minVisibleRow;

	internal int maxVisibleRow;

	internal float addShiftColumns;

	internal float addShiftRows;

	internal float score;

	internal int movesLeft;

	internal float timeLeft;

	internal int[] collected;

	internal WaterFlow waterFlow;

	/// <summary>
	/// When set, a press on the board goes here instead of starting a chain. True lets a press on
	/// a cell's content through to its piece.
	/// </summary>
	internal Func<Cell, bool> CustomTouch;

	private int locks;

	private int fallLocks;

	private int inputLocks;

	private bool started;

	private bool ended;

	private bool settled;

	private bool backPressed;

	private bool someCandyKilled;

	private float hintTimerStart;

	private float loseTimerStart;

	private int shownTime;

	private List<CandyObject> hint = new List<CandyObject>();

	private List<CandyObject> activations = new List<CandyObject>();

	private List<ItemCount>[] generatorQueues;

	private Dictionary<ColorKind, int> killedCandies = new Dictionary<ColorKind, int>();

	private void Awake()
	{
		The.gameLogic = this;
	}

	private void Start()
	{
		LevelConfig level = The.level;
		int columns = level.map[0].Length;
		int rows = level.map.Count;
		The.section = new Section { numberOfColumns = columns };
		MaxSize = Mathf.Max(columns, rows);
		maxVisibleRow = rows - 1;
		addShiftColumns = -(columns - 1) / 2f;
		addShiftRows = -(rows - 1) / 2f;
		movesLeft = level.Moves > 0 ? GlobalLogic.GetLimitUsingDynamicDifficulty(level, level.Moves) : 0;
		timeLeft = level.TimeLimit > 0 ? GlobalLogic.GetLimitUsingDynamicDifficulty(level, level.TimeLimit) : 0;
		collected = new int[level.targets.Count];
		generatorQueues = new List<ItemCount>[columns];
		cells = new Cell[columns, rows];
		for (int column = 0; column < columns; column++)
		{
			generatorQueues[column] = new List<ItemCount>();
			for (int row = 0; row < rows; row++)
			{
				cells[column, row] = new Cell(column, row);
			}
		}
		foreach (Cell cell in cells)
		{
			cell.FillNeighbours();
		}
		for (int column = 0; column < columns; column++)
		{
			for (int row = 0; row < rows; row++)
			{
				if (cells[column, row].cellConfig.isAvalable)
				{
					cells[column, row].IsGenerator = true;
					break;
				}
			}
		}
		waterFlow = new WaterFlow(cells);
		foreach (Cell cell in cells)
		{
			if (cell.candy == null && cell.CanFill())
			{
				cell.FillCandy(null, cell.cellConfig.startItem, cell.cellConfig.startColor, true, cell.cellConfig);
			}
		}
		started = true;
		SyncScore();
		GameGuiJelly.Sync();
		ResetHintTimer();
		ResetLoseTimer();
		MissionPopup.ShowPopup(level);
	}

	private void Update()
	{
		if (!started || ended)
		{
			return;
		}
		// The back key opens the quit popup a frame later, so the same press cannot close it again;
		// a popup still shown or sliding out takes the press itself.
		bool popupActive = IngamePopup.popups.Exists(p => p.gameObject.activeSelf);
		if (backPressed && !popupActive)
		{
			QuitMissionPopup.ShowPopup(The.level);
		}
		backPressed = Utils.BackButtonWasPressed() && !popupActive;
		if (someCandyKilled)
		{
			someCandyKilled = false;
			foreach (CandyObject candy in GetCandies())
			{
				candy.OnSomeCandyKilled();
			}
		}
		UpdateTime();
		if (!IsReady())
		{
			return;
		}
		if (activations.Count > 0)
		{
			List<CandyObject> queued = activations;
			activations = new List<CandyObject>();
			foreach (CandyObject candy in queued)
			{
				if (candy != null && !candy.killed && candy.Cell != null)
				{
					candy.Activate(1, BurnKind.Splash, 0, 0);
				}
			}
			AfterMove();
		}
		Fall();
		Generate();
		if (!settled && Time.time - loseTimerStart >= SettleDelay && GetCandies().TrueForAll(c => c.Ready))
		{
			settled = true;
			OnSettled();
		}
		if (settled && !ended && hint.Count == 0 && Time.time - hintTimerStart >= HintDelay && Chain.IsEmpty())
		{
			List<CandyObject> group = FindBestGroup();
			if (group != null)
			{
				hint = group;
				foreach (CandyObject candy in hint)
				{
					candy.AnimateIn(0f);
				}
			}
		}
	}

	/// <summary>
	/// A timed level counts down in game time, which stops while a popup pauses the game; running
	/// out wakes the settle check.
	/// </summary>
	private void UpdateTime()
	{
		if (The.level.TimeLimit <= 0 || timeLeft <= 0)
		{
			return;
		}
		timeLeft = Mathf.Max(0f, timeLeft - Time.deltaTime);
		if (Mathf.CeilToInt(timeLeft) != shownTime)
		{
			SyncScore();
		}
		if (timeLeft <= 0)
		{
			ResetLoseTimer();
		}
	}

	/// <summary>
	/// Bottom-up, so a column falls as one. A piece that cannot fall straight may slide
	/// diagonally.
	/// </summary>
	private void Fall()
	{
		for (int row = cells.GetLength(1) - 1; row >= 0; row--)
		{
			for (int column = 0; column < cells.GetLength(0); column++)
			{
				CandyObject candy = cells[column, row].candy;
				if (candy == null || candy.Cell != cells[column, row] || !candy.IsUnlockedAndReadyOnProgress())
				{
					continue;
				}
				if (candy.CanFallDown())
				{
					candy.CheckAndFallDown();
				}
				else if (candy.CanFallDiagonal())
				{
					candy.CheckFallDiagonal();
				}
			}
		}
	}

	/// <summary>
	/// An empty generator drops in its column's queued item first, else a normal candy.
	/// </summary>
	private void Generate()
	{
		foreach (Cell cell in cells)
		{
			if (!cell.CanGenerate() || cell.candy != null || !cell.CanMove())
			{
				continue;
			}
			List<ItemCount> queue = generatorQueues[cell.column];
			if (queue.Count > 0)
			{
				cell.FillCandy(cell.row - 1, queue[0].ItemKind, queue[0].Color, false);
				if (--queue[0].Count <= 0)
				{
					queue.RemoveAt(0);
				}
			}
			else
			{
				cell.FillCandy(cell.row - 1, ItemKind.Normal, null, false);
			}
		}
	}

	private void OnSettled()
	{
		bool outOfTurns = (The.level.Moves > 0 && movesLeft <= 0) || (The.level.TimeLimit > 0 && timeLeft <= 0);
		if (TargetsMet() && (outOfTurns || The.level.WinCondition != WinCondition.ScoreReached))
		{
			Win();
		}
		else if (outOfTurns)
		{
			Lose(The.level.TimeLimit > 0 ? LostCondition.NoTime : LostCondition.NoMoves, null);
		}
		else if (FindBestGroup() == null)
		{
			Shuffle();
		}
	}

	/// <summary>
	/// Every target counted, the jelly gone on a jelly level, and the score (on a timed level the
	/// seconds left) worth one star.
	/// </summary>
	private bool TargetsMet()
	{
		for (int i = 0; i < collected.Length; i++)
		{
			if (collected[i] < The.level.targets[i].Count)
			{
				return false;
			}
		}
		return (The.level.WinCondition != WinCondition.JellyCleared || CountJelly() == 0) && GetResultScore() >= The.level.GetNeededScoreFor(1);
	}

	internal int CountJelly()
	{
		int count = 0;
		foreach (Cell cell in cells)
		{
			if (cell.content.GetCellKind() != CellKind.None)
			{
				count++;
			}
		}
		return count;
	}

	private int GetResultScore()
	{
		return The.level.TimeLimit > 0 ? Mathf.CeilToInt(timeLeft) : (int)score;
	}

	private void Win()
	{
		score = GetResultScore();
		EndGame();
		ProgressLogic.SetLevelCompleted(The.level.Campaign, The.level.Index, (int)score);
		WinLevelPopup.ShowPopup();
	}

	/// <summary>
	/// LiveLostPopup, then LoseLevelPopup with onClose.
	/// </summary>
	public void Lose(LostCondition lostCondition, Action onClose)
	{
		EndGame();
		LiveLostPopup.ShowPopup(lostCondition, onClose);
	}

	private void EndGame()
	{
		ended = true;
		CancelHint();
		foreach (Cell cell in cells)
		{
			cell.Disable();
		}
	}

	/// <summary>
	/// Each plain candy that is free to go is replaced by one of a random colour.
	/// </summary>
	private void Shuffle()
	{
		foreach (Cell cell in cells)
		{
			if (cell.CanShuffle() && cell.candy.Cell == cell && cell.candy.ReplaceOnShuffle())
			{
				cell.candy.KillSilent(true, false);
				cell.FillCandy(null, ItemKind.Normal, null, true);
			}
		}
	}

	/// <summary>
	/// The group that can burn with the highest estimate, or null when none can.
	/// </summary>
	private List<CandyObject> FindBestGroup()
	{
		List<CandyObject> best = null;
		int bestEstimate = int.MinValue;
		HashSet<CandyObject> seen = new HashSet<CandyObject>();
		foreach (CandyObject candy in GetCandies())
		{
			if (seen.Contains(candy) || !candy.Cell.IsVisible() || !candy.CanBeActivated())
			{
				continue;
			}
			List<CandyObject> group = Chain.CalculateComponent(candy);
			seen.UnionWith(group);
			int x2count;
			if (!Chain.CanBurnChain(group, candy, out x2count))
			{
				continue;
			}
			int estimate = 0;
			foreach (CandyObject member in group)
			{
				estimate += member.GetObjectEstimatedScore();
			}
			if (estimate > bestEstimate)
			{
				best = group;
				bestEstimate = estimate;
			}
		}
		return best;
	}

	/// <summary>
	/// Each piece on the board once, by its anchor cell.
	/// </summary>
	private List<CandyObject> GetCandies()
	{
		List<CandyObject> candies = new List<CandyObject>();
		foreach (Cell cell in cells)
		{
			if (cell.candy != null && cell.candy.Cell == cell)
			{
				candies.Add(cell.candy);
			}
		}
		return candies;
	}

	public Cell GetCell(int column, int row)
	{
		if (column < 0 || row < 0 || column >= cells.GetLength(0) || row >= cells.GetLength(1))
		{
			return null;
		}
		return cells[column, row];
	}

	public CellConfig GetCellConfig(int column, int row)
	{
		return The.level.map[row][column].Copy();
	}

	public GameObject AddChild(GameObject prefab, Vector3 localPosition)
	{
		GameObject obj = NGUITools.AddChild(gameObject, prefab);
		obj.transform.localPosition = localPosition;
		return obj;
	}

	public ColorKind GetRandomColor()
	{
		return The.level.colors[UnityEngine.Random.Range(0, The.level.colors.Count)];
	}

	public ColorKind GetRandomHarvestColor()
	{
		return GetRandomColor();
	}

	public void Lock()
	{
		locks++;
	}

	public void Unlock()
	{
		locks--;
	}

	public void LockFall()
	{
		fallLocks++;
	}

	public void UnlockFall()
	{
		fallLocks--;
	}

	public void BlockInput()
	{
		inputLocks++;
	}

	public void UnblockInput()
	{
		inputLocks--;
	}

	public bool IsUnlocked()
	{
		return locks == 0;
	}

	public bool IsReady()
	{
		return locks == 0 && fallLocks == 0;
	}

	public bool IsInputLocked()
	{
		return inputLocks > 0 || !started || ended;
	}

	/// <summary>
	/// A move can be made: the level runs and has moves and time left.
	/// </summary>
	public bool IsGamePlaying()
	{
		return started && !ended && (The.level.Moves <= 0 || movesLeft > 0) && (The.level.TimeLimit <= 0 || timeLeft > 0);
	}

	public bool IsGameEnded()
	{
		return ended;
	}

	public void ResetLoseTimer()
	{
		loseTimerStart = Time.time;
		settled = false;
	}

	public void ResetHintTimer()
	{
		hintTimerStart = Time.time;
		CancelHint();
	}

	public void CancelHint()
	{
		foreach (CandyObject candy in hint)
		{
			candy.StopAnimating();
		}
		hint.Clear();
	}

	public void ScheduleActivation(CandyObject candy)
	{
		activations.Add(candy);
		ResetLoseTimer();
	}

	public void ScheduleGenerator(int column, ItemCount item)
	{
		generatorQueues[column].Add(item);
	}

	public void MakeMove()
	{
		movesLeft--;
		AfterMove();
		GameGuiJelly.Sync();
	}

	public void AddToBurned(Cell cell)
	{
		ResetLoseTimer();
	}

	/// <summary>
	/// After a move or a burst of activations: the pieces hear of it, and the water spreads.
	/// </summary>
	public void AfterMove()
	{
		foreach (CandyObject candy in GetCandies())
		{
			candy.AfterMove();
		}
		waterFlow.Flow();
		ResetLoseTimer();
	}

	public void OnCreateCandy(CandyObject candy)
	{
		ResetLoseTimer();
	}

	/// <summary>
	/// Counts the piece for the targets; every piece hears of the kill on the next frame, when the
	/// kill's own counts are in.
	/// </summary>
	public void OnDestroyCandy(CandyObject candy)
	{
		someCandyKilled = true;
		ResetLoseTimer();
		for (int i = 0; i < collected.Length; i++)
		{
			if (candy.Fit(The.level.targets[i]))
			{
				collected[i]++;
			}
		}
		GameGuiJelly.Sync();
	}

	public void OnNormalCandyKilled(ColorKind color)
	{
		killedCandies[color] = GetKilledCandies(color) + 1;
	}

	public int GetKilledCandies(ColorKind color)
	{
		int count;
		killedCandies.TryGetValue(color, out count);
		return count;
	}

	public void OnNeighbourKilled4(int column, int row)
	{
		foreach (XY xy in Neighbours4)
		{
			Cell cell = GetCell(column + xy.x, row + xy.y);
			if (cell != null)
			{
				cell.OnNeighbourKilled();
			}
		}
	}

	public void OnKeyCollected()
	{
		GameGuiJelly.Sync();
	}

	public void OnHarvestCollected(CandyObject candy)
	{
		SoundUtils.PlaySound(SoundFxManager.instance.collectedHarvest, 1f);
	}

	public void AddScoreNoMult(int points, GameObject source, ColorKind color)
	{
		score += points;
		SyncScore();
	}

	/// <summary>
	/// A timed level's panel shows the time left in place of the score.
	/// </summary>
	private void SyncScore()
	{
		if (The.level.TimeLimit > 0)
		{
			shownTime = Mathf.CeilToInt(timeLeft);
			scorePanel.SyncTime(timeLeft);
		}
		else
		{
			scorePanel.Sync();
		}
	}

	/// <summary>
	/// Uses one booster; the next press on the board hits that cell (a Bomb also its eight
	/// neighbours) instead of starting a chain.
	/// </summary>
	public void CastBooster(SpellKind spellKind)
	{
		// The wallet's count goes down by one.
		GlobalLogic.BuyBooster(spellKind, -1);
		CustomTouch = delegate(Cell cell)
		{
			CustomTouch = null;
			cell.ActivateKiller();
			if (spellKind == SpellKind.Bomb)
			{
				foreach (XY xy in Neighbours8)
				{
					Cell neighbour = GetCell(cell.column + xy.x, cell.row + xy.y);
					if (neighbour != null)
					{
						neighbour.ActivateKiller();
					}
				}
			}
			AfterMove();
			return false;
		};
	}
}
