using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level. The shipped levels are Resources/Levels/&lt;Campaign&gt;.txt, a file a campaign in play order
/// (a file may also hold one level); Parse reads one, and the loader sets Campaign, Index (from 1)
/// and IndexTotal. Each line is a keyword and its words; '#' starts a comment line:
///   level                 starts the next level
///   moves 20 / time 90    move limit / time limit in seconds (absent: none)
///   colors Red Green Blue the colours of normal candies
///   stars 300 600 900     score for 1, 2, 3 stars (on a timed level: seconds left)
///   win ItemsCollected    a WinCondition
///   target Creme 5        ItemKind, optional ColorKind, count; one line a target
///   generate false        no new candies from the top
///   def J Normal Jelly    a map letter for the rest of the file: ItemKind, ColorKind and CellKind
///                         names, a number (lock lives), cage, collector, water (a source), hole
///                         (no cell) or gap (no cell, pieces fall through)
///   row rgb.J#            one letter a cell, top row first
/// Letters given: '.' a random candy, '0' an empty cell, '#' a hole, '_' a gap, r g b y p a candy
/// of that colour.
/// </summary>
public class LevelConfig
{
	public Campaign Campaign;

	public int Index;

	public int IndexTotal;

	public int Moves;

	public int TimeLimit;

	public WinCondition WinCondition;

	public bool generateNormalCandies = true;

	internal List<ColorKind> colors = new List<ColorKind>();

	internal List<ItemCount> targets = new List<ItemCount>();

	/// <summary>
	/// Rows from the top, each a cell a column.
	/// </summary>
	internal List<CellConfig[]> map = new List<CellConfig[]>();

	private int[] stars = new int[3];

	public static List<LevelConfig> Parse(string text)
	{
		List<LevelConfig> levels = new List<LevelConfig>();
		Dictionary<char, string[]> defs = new Dictionary<char, string[]>
		{
			{ '.', new string[0] },
			{ '0', new[] { "None" } },
			{ '#', new[] { "hole" } },
			{ '_', new[] { "gap" } },
			{ 'r', new[] { "Red" } },
			{ 'g', new[] { "Green" } },
			{ 'b', new[] { "Blue" } },
			{ 'y', new[] { "Yellow" } },
			{ 'p', new[] { "Purple" } }
		};
		LevelConfig level = null;
		foreach (string line in text.Split('\n'))
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			switch (words[0])
			{
			case "level":
				level = new LevelConfig();
				levels.Add(level);
				break;
			case "moves":
				level.Moves = int.Parse(words[1]);
				break;
			case "time":
				level.TimeLimit = int.Parse(words[1]);
				break;
			case "colors":
				for (int i = 1; i < words.Length; i++)
				{
					level.colors.Add((ColorKind)Enum.Parse(typeof(ColorKind), words[i]));
				}
				break;
			case "stars":
				for (int i = 0; i < 3; i++)
				{
					level.stars[i] = int.Parse(words[i + 1]);
				}
				break;
			case "win":
				level.WinCondition = (WinCondition)Enum.Parse(typeof(WinCondition), words[1]);
				break;
			case "target":
				level.targets.Add(new ItemCount
				{
					ItemKind = (ItemKind)Enum.Parse(typeof(ItemKind), words[1]),
					Color = words.Length > 3 ? (ColorKind)Enum.Parse(typeof(ColorKind), words[2]) : ColorKind.Random,
					Count = int.Parse(words[words.Length - 1])
				});
				break;
			case "generate":
				level.generateNormalCandies = bool.Parse(words[1]);
				break;
			case "def":
				defs[words[1][0]] = new ArraySegment<string>(words, 2, words.Length - 2).ToArray();
				break;
			case "row":
				level.map.Add(Array.ConvertAll(words[1].ToCharArray(), letter => ParseCell(defs[letter])));
				break;
			default:
				Debug.LogError("Unknown level line: " + line);
				break;
			}
		}
		return levels;
	}

	private static CellConfig ParseCell(string[] words)
	{
		CellConfig config = new CellConfig();
		foreach (string word in words)
		{
			int lives;
			ItemKind item;
			ColorKind color;
			CellKind kind;
			if (int.TryParse(word, out lives))
			{
				config.lives = lives;
			}
			else if (word == "hole" || word == "gap")
			{
				config.isAvalable = false;
				config.isPassable = word == "gap";
				config.startItem = ItemKind.None;
			}
			else if (word == "cage")
			{
				config.cage = true;
			}
			else if (word == "collector")
			{
				config.collector = true;
			}
			else if (word == "water")
			{
				config.water = true;
			}
			else if (Enum.TryParse(word, out item))
			{
				config.startItem = item;
			}
			else if (Enum.TryParse(word, out color))
			{
				config.startColor = color;
			}
			else if (Enum.TryParse(word, out kind))
			{
				config.cellKind = kind;
			}
			else
			{
				Debug.LogError("Unknown cell word: " + word);
			}
		}
		return config;
	}

	public int GetNeededScoreFor(int starCount)
	{
		return stars[starCount - 1];
	}

	public string GetRace()
	{
		return CampaignConfig.GetCampaign(Campaign).Race;
	}

	public string GetShortTargetText()
	{
		switch (WinCondition)
		{
		case WinCondition.ScoreReached:
			return string.Format(Localization.Get("TargetScore"), GetNeededScoreFor(1));
		case WinCondition.JellyCleared:
			return Localization.Get("TargetJelly");
		default:
			return string.Format(Localization.Get("TargetCollect"), string.Join(", ", targets.ConvertAll(t => t.Count + " " + GetItemName(t)).ToArray()));
		}
	}

	internal static string GetItemName(ItemCount item)
	{
		string name = Localization.Get("Item" + item.ItemKind);
		return item.Color == ColorKind.Random ? name : Localization.Get("Color" + item.Color) + " " + name;
	}

	public string GetTargetText()
	{
		if (TimeLimit > 0)
		{
			return string.Format(Localization.Get("TargetInTime"), GetShortTargetText(), TimeLimit);
		}
		return string.Format(Localization.Get("TargetInMoves"), GetShortTargetText(), Moves);
	}

	public string GetLostTargetText(LostCondition lostCondition)
	{
		return string.Format(Localization.Get("Lost" + lostCondition), GetShortTargetText());
	}
}
