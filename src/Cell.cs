/*
 * Models one board square. The constructor reads the square's CellConfig and places a content
 * object, either a jelly variant or normal background, plus an optional collector. FillCandy later
 * creates a candy of any ItemKind by choosing a prefab and attaching and starting the matching
 * component. Each Add helper instantiates through The.gameLogic.AddChild at the given position, or
 * at localPosition when none is given. The candy and content fields hold the current occupants and
 * are read by the movement, water, shuffle, scoring and kill queries. FillNeighbours must run
 * after the board's cells exist, because Down is found by looking up the cells below.
 */
using UnityEngine;

public class Cell
{
	/// <summary>
	/// Vertical spacing between rows in world units; rows grow downward, so row r sits at y = -(r +
	/// shift) * height.
	/// </summary>
	public static float height = 1f;

	internal CellConfig cellConfig;

	internal int column;

	internal int row;

	/// <summary>
	/// Grid-point position of the cell, used for content and as the fallback position for candies.
	/// </summary>
	internal Vector3 localPosition;

	/// <summary>
	/// Candy occupying this cell, or null; not assigned in this class, only read by the queries
	/// below.
	/// </summary>
	internal CandyObject candy;

	internal CellContent content;

	public int fallCounter;

	/// <summary>
	/// Nearest available cell below, skipping passable unavailable cells; set by FillNeighbours.
	/// </summary>
	public Cell Down;

	/// <summary>
	/// A cell can generate only with this flag set, and only while the level allows normal candies
	/// (see CanGenerate).
	/// </summary>
	public bool IsGenerator;

	/// <summary>
	/// Set once the collector prefab has been placed on this cell.
	/// </summary>
	public bool collector;

	public Cell(int column, int row)
	{
		this.column = column;
		this.row = row;
		cellConfig = The.gameLogic.GetCellConfig(column, row);
		localPosition = GetTargetPosition(column, row);
		// Every cell gets content: an unavailable cell receives normal content instead of its
		// configured kind.
		if (cellConfig.isAvalable)
		{
			FillContent();
		}
		else
		{
			AddNormalContent();
		}
	}

	private void FillContent()
	{
		AddContent(cellConfig.cellKind);
		if (cellConfig.collector)
		{
			AddCollector();
		}
	}

	public void AddContent(CellKind kind)
	{
		// Single jellies use Jelly and JellyToy uses JellyToy. Each double kind uses Jelly2 with
		// the single kind it reduces to; for example, Gold2JellyDouble passes Gold2Jelly. Any
		// other kind, Normal included, falls back to normal content.
		switch (kind)
		{
		case CellKind.Jelly:
		case CellKind.Gold1Jelly:
		case CellKind.Gold2Jelly:
		case CellKind.Gold3Jelly:
			AddJelly(kind, delegate(GameObject o)
			{
				o.AddComponent<Jelly>().ManualStart(this, kind);
			});
			break;
		case CellKind.JellyToy:
			AddJelly(kind, delegate(GameObject o)
			{
				o.AddComponent<JellyToy>().ManualStart(this, kind);
			});
			break;
		case CellKind.JellyDouble:
			AddJelly(kind, delegate(GameObject o)
			{
				o.AddComponent<Jelly2>().ManualStart(this, kind, CellKind.Jelly);
			});
			break;
		case CellKind.JellyToy2:
			AddJelly(kind, delegate(GameObject o)
			{
				o.AddComponent<Jelly2>().ManualStart(this, kind, CellKind.JellyToy);
			});
			break;
		case CellKind.Gold1JellyDouble:
			AddJelly(kind, delegate(GameObject o)
			{
				o.AddComponent<Jelly2>().ManualStart(this, kind, CellKind.Gold1Jelly);
			});
			break;
		case CellKind.Gold2JellyDouble:
			AddJelly(kind, delegate(GameObject o)
			{
				o.AddComponent<Jelly2>().ManualStart(this, kind, CellKind.Gold2Jelly);
			});
			break;
		case CellKind.Gold3JellyDouble:
			AddJelly(kind, delegate(GameObject o)
			{
				o.AddComponent<Jelly2>().ManualStart(this, kind, CellKind.Gold3Jelly);
			});
			break;
		default:
			AddNormalContent();
			break;
		}
	}

	public void AddNormalContent()
	{
		GameObject obj = The.gameLogic.AddChild(GamePrefabs.instance.normalContent, localPosition);
		content = obj.AddComponent<NormalContent>();
		// Normal content is always started as CellKind.Normal, whatever the configured kind.
		content.ManualStart(this, CellKind.Normal);
	}

	/// <summary>
	/// The prefab is looked up by jelly kind with a second argument of true. The callback must add
	/// a CellContent-derived component, because content is read back with GetComponent after the
	/// callback runs.
	/// </summary>
	public void AddJelly(CellKind kind, System.Action<GameObject> addComponent)
	{
		GameObject obj = The.gameLogic.AddChild(GamePrefabs.instance.GetPrefab(kind, true), localPosition);
		addComponent(obj);
		content = obj.GetComponent<CellContent>();
	}

	public override string ToString()
	{
		// Column 3, row 5 gives "3x5".
		return $"{column}x{row}";
	}

	public CandyObject GetNeighbour(int dx, int dy)
	{
		// Returns null when GetCell returns null for the offset position or that cell holds no
		// candy.
		return The.gameLogic.GetCell(column + dx, row + dy)?.candy;
	}

	public static Vector3 GetTargetPosition(float column, float row)
	{
		// Columns run along x and rows down along negative y, both shifted by the board offsets; z
		// grows by 0.01 per row. Column 2, row 3, with zero shifts and height 1, gives (2, -3,
		// 0.03).
		return new Vector3(column + The.gameLogic.addShiftColumns, -(row + The.gameLogic.addShiftRows) * height, row * 0.01f);
	}

	public void FillCandy(int? offset, ItemKind kind, ColorKind? color, bool silent, CellConfig initialConfig = null)
	{
		Vector3? newPosition = null;
		// A null or Random colour becomes a concrete random colour here, so no branch below
		// reaches the null fallbacks in the Add helpers.
		if (!color.HasValue || (color == ColorKind.Random && color.HasValue))
		{
			color = The.gameLogic.GetRandomColor();
		}
		CandyHelper.GetCandyDimensions(kind, out var width, out var height);
		// The position takes the candy's footprint into account; when offset has a value it stands
		// in for the row, so the candy is placed at that row's height in this column.
		newPosition = ((!offset.HasValue) ? CandyObject.GetTargetPosition(column, row, width, height) : CandyObject.GetTargetPosition(column, offset.Value, width, height));
		// Creme doubles use Creme2Candy with the single creme kind they reduce to, as with
		// jellies. Toy is started as a CremeCandy.
		switch (kind)
		{
		case ItemKind.Normal:
			AddNormalCandy(color, newPosition, initialConfig);
			break;
		case ItemKind.Toy:
		case ItemKind.Creme:
		case ItemKind.Gold1Creme:
		case ItemKind.Gold2Creme:
		case ItemKind.Gold3Creme:
			AddCandy(kind, newPosition, delegate(GameObject result)
			{
				result.AddComponent<CremeCandy>().ManualStart(this, kind);
			});
			break;
		case ItemKind.CremeDouble:
			AddCandy(kind, newPosition, delegate(GameObject result)
			{
				result.AddComponent<Creme2Candy>().ManualStart(this, kind, ItemKind.Creme);
			});
			break;
		case ItemKind.Gold1CremeDouble:
			AddCandy(kind, newPosition, delegate(GameObject result)
			{
				result.AddComponent<Creme2Candy>().ManualStart(this, kind, ItemKind.Gold1Creme);
			});
			break;
		case ItemKind.Gold2CremeDouble:
			AddCandy(kind, newPosition, delegate(GameObject result)
			{
				result.AddComponent<Creme2Candy>().ManualStart(this, kind, ItemKind.Gold2Creme);
			});
			break;
		case ItemKind.Gold3CremeDouble:
			AddCandy(kind, newPosition, delegate(GameObject result)
			{
				result.AddComponent<Creme2Candy>().ManualStart(this, kind, ItemKind.Gold3Creme);
			});
			break;
		case ItemKind.Animal:
			AddCandy(kind, newPosition, delegate(GameObject result)
			{
				result.AddComponent<Animal>().ManualStart(this);
			});
			break;
		case ItemKind.Key:
			AddCandy(kind, newPosition, delegate(GameObject result)
			{
				result.AddComponent<Key>().ManualStart(this);
			});
			break;
		case ItemKind.Lock:
			AddCandy(kind, color, newPosition, delegate(GameObject result)
			{
				// Lock is fetched from the prefab rather than added, and its lives come from
				// initialConfig, so this case needs a non-null initialConfig.
				result.GetComponent<Lock>().ManualStart(this, color.Value, initialConfig.lives);
			});
			break;
		case ItemKind.LaserLeft:
		case ItemKind.LaserUp:
		case ItemKind.LaserRight:
		case ItemKind.LaserDown:
			AddCandy(kind, color, newPosition, delegate(GameObject result)
			{
				result.AddComponent<Laser>().ManualStart(this, kind, color.Value);
			});
			break;
		case ItemKind.Quad:
			AddCandy(kind, color, newPosition, delegate(GameObject result)
			{
				result.AddComponent<QuadCandy>().ManualStart(this, color.Value);
			});
			break;
		case ItemKind.Harvest:
			AddHarvestCandy(color, newPosition);
			break;
		case ItemKind.Diamond:
			AddDiamondCandy(color, newPosition);
			break;
		case ItemKind.Bomb:
			AddCandy(kind, newPosition, delegate(GameObject result)
			{
				result.AddComponent<Bomb>().ManualStart(this);
			});
			break;
		case ItemKind.Spring:
			AddCandy(kind, newPosition, delegate(GameObject result)
			{
				result.AddComponent<Spring>().ManualStart(this);
			});
			break;
		case ItemKind.StaticObstacle:
			AddCandy(kind, color, newPosition, delegate(GameObject result)
			{
				result.AddComponent<StaticObstacle>().ManualStart(this);
			});
			break;
		case ItemKind.PetBox:
			AddPetBox(color, newPosition);
			break;
		case ItemKind.Balloon:
			AddBalloon(color, newPosition);
			break;
		case ItemKind.Obstacle:
			AddCandy(kind, color, newPosition, delegate(GameObject result)
			{
				result.AddComponent<Obstacle>().ManualStart(this);
			});
			break;
		case ItemKind.EmptyCage:
			AddEmptyCage(newPosition);
			break;
		case ItemKind.None:
			// None places nothing unless the config asks for a cage, in which case an empty cage
			// is added; initialConfig must be non-null here as well.
			if (initialConfig.cage)
			{
				AddEmptyCage(newPosition);
			}
			break;
		default:
			// An unhandled kind logs an error and creates nothing.
			Debug.LogError("Unknown type " + cellConfig.startItem);
			break;
		}
	}

	private void AddEmptyCage(Vector3? newPosition)
	{
		GameObject obj = The.gameLogic.AddChild(GamePrefabs.instance.emptyCage, newPosition.HasValue ? newPosition.Value : localPosition);
		obj.AddComponent<EmptyCage>().ManualStart(this);
	}

	public void AddHarvestCandy(ColorKind? color, Vector3? newPosition)
	{
		// With a null colour this helper draws from GetRandomHarvestColor, not GetRandomColor.
		if (!color.HasValue)
		{
			color = The.gameLogic.GetRandomHarvestColor();
		}
		GameObject obj = The.gameLogic.AddChild(GamePrefabs.instance.GetPrefab(ItemKind.Harvest, color.Value), newPosition.HasValue ? newPosition.Value : localPosition);
		obj.AddComponent<HarvestCandy>().ManualStart(this, color.Value);
	}

	public void AddDiamondCandy(ColorKind? color, Vector3? newPosition)
	{
		if (!color.HasValue)
		{
			color = The.gameLogic.GetRandomHarvestColor();
		}
		GameObject obj = The.gameLogic.AddChild(GamePrefabs.instance.GetPrefab(ItemKind.Diamond, color.Value), newPosition.HasValue ? newPosition.Value : localPosition);
		obj.AddComponent<Diamond>().ManualStart(this, color.Value);
	}

	public void AddCandy(ItemKind kind, Vector3? newPosition, System.Action<GameObject> addComponent)
	{
		GameObject prefab = GamePrefabs.instance.GetPrefab(kind);
		GameObject gameObject = The.gameLogic.AddChild(prefab, newPosition.HasValue ? newPosition.Value : localPosition);
		// The callback runs only when AddChild returned an object, so a missing instance yields no
		// candy and no error here.
		if (gameObject != null)
		{
			addComponent(gameObject);
		}
	}

	public void AddCandy(ItemKind kind, ColorKind? color, Vector3? newPosition, System.Action<GameObject> addComponent)
	{
		// This overload chooses the prefab by kind and colour; a null colour falls back to the
		// harvest palette.
		if (!color.HasValue)
		{
			color = The.gameLogic.GetRandomHarvestColor();
		}
		GameObject prefab = GamePrefabs.instance.GetPrefab(kind, color.Value);
		GameObject gameObject = The.gameLogic.AddChild(prefab, newPosition.HasValue ? newPosition.Value : localPosition);
		if (gameObject != null)
		{
			addComponent(gameObject);
		}
	}

	public void AddPetBox(ColorKind? color, Vector3? newPosition)
	{
		if (!color.HasValue)
		{
			color = The.gameLogic.GetRandomHarvestColor();
		}
		GameObject obj = The.gameLogic.AddChild(GamePrefabs.instance.GetPrefab(ItemKind.PetBox, color.Value), newPosition.HasValue ? newPosition.Value : localPosition);
		obj.AddComponent<PetBox>().ManualStart(this, color.Value);
	}

	public void AddBalloon(ColorKind? color, Vector3? newPosition)
	{
		if (!color.HasValue)
		{
			color = The.gameLogic.GetRandomHarvestColor();
		}
		GameObject obj = The.gameLogic.AddChild(GamePrefabs.instance.GetPrefab(ItemKind.Balloon, color.Value), newPosition.HasValue ? newPosition.Value : localPosition);
		obj.AddComponent<Balloon>().ManualStart(this, color.Value);
	}

	public void AddNormalCandy(ColorKind? color, Vector3? newPosition, CellConfig initialConfig)
	{
		// Unlike the other helpers, a null colour here draws from GetRandomColor.
		if (!color.HasValue)
		{
			color = The.gameLogic.GetRandomColor();
		}
		GameObject prefab = GamePrefabs.instance.GetPrefab(ItemKind.Normal, color.Value);
		GameObject obj = The.gameLogic.AddChild(prefab, newPosition.HasValue ? newPosition.Value : localPosition);
		obj.AddComponent<NormalCandy>().ManualStart(this, color.Value);
	}

	public bool CanFill()
	{
		// Candies go only on available cells whose kind is not Jelly3, Jelly4 or Chocolate.
		if (cellConfig.isAvalable && cellConfig.cellKind != CellKind.Jelly3 && cellConfig.cellKind != CellKind.Jelly4)
		{
			return cellConfig.cellKind != CellKind.Chocolate;
		}
		return false;
	}

	public bool ClearContent()
	{
		// A content kind of None counts as nothing to clear. Returns whether anything was cleared.
		if (content != null && content.GetCellKind() != CellKind.None)
		{
			content.ClearContent();
			return true;
		}
		return false;
	}

	public void OnNeighbourKilled()
	{
		// Content is notified before the candy.
		if (content != null)
		{
			content.OnNeighbourKilled();
		}
		if (candy != null)
		{
			candy.OnNeighbourKilled();
		}
	}

	public bool CanMove()
	{
		// Movement is blocked by content that refuses it, by a cell that is neither available nor
		// passable, or by a candy whose CanMoveInternal is false. An empty available cell counts
		// as movable.
		if (content != null && !content.CanMove())
		{
			return false;
		}
		if (!cellConfig.isAvalable && !cellConfig.isPassable)
		{
			return false;
		}
		if (candy != null && !candy.CanMoveInternal())
		{
			return false;
		}
		return true;
	}

	public void FillNeighbours()
	{
		Down = GetDownCellRaw();
	}

	private Cell GetDownCellRaw()
	{
		// Scans downward for at most MaxSize - 1 rows. An unavailable but passable cell is
		// skipped; an unavailable impassable cell or a null cell ends the search with null. For
		// example, with a passable gap at row 3 and an available cell at row 4, a cell at row 2
		// gets row 4.
		for (int i = 1; i < The.gameLogic.MaxSize; i++)
		{
			Cell cell = The.gameLogic.GetCell(column, row + i);
			if (cell == null)
			{
				break;
			}
			if (!cell.cellConfig.isAvalable)
			{
				if (!cell.cellConfig.isPassable)
				{
					break;
				}
				continue;
			}
			return cell;
		}
		return null;
	}

	public bool ActivateKiller()
	{
		bool result = false;
		// A candy that accepts splash is burned directly with counts of 1, and content with a real
		// kind is killed. The result is true if either occupant was hit.
		if (candy != null && candy.CanBeAffectedWithSplash())
		{
			candy.BurnCoroutine(true, BurnKind.Direct, 1, 1);
			result = true;
		}
		if (content != null && content.GetCellKind() != CellKind.None)
		{
			content.Kill();
			result = true;
		}
		return result;
	}

	public bool IsVisible()
	{
		// Both bounds are inclusive: minVisibleRow <= row <= maxVisibleRow.
		if (The.gameLogic.minVisibleRow <= row)
		{
			return row <= The.gameLogic.maxVisibleRow;
		}
		return false;
	}

	public int GetEstimatedScore()
	{
		// The score starts from the row, so lower cells rank higher, and the content's estimate is
		// added; row 6 with a content estimate of 10 gives 16.
		int score = row;
		if (content != null)
		{
			score += content.GetEstimatedScore();
		}
		return score;
	}

	public int GetNeighbourEstimatedScore()
	{
		int score = 0;
		if (content != null)
		{
			score += content.GetNeighbourEstimatedScore();
		}
		return score;
	}

	public bool CanGenerate()
	{
		if (IsGenerator)
		{
			return The.level.generateNormalCandies;
		}
		return false;
	}

	public void Disable()
	{
		// Disabling both components and their colliders stops the occupants updating and their
		// colliders from catching input.
		if (candy != null)
		{
			candy.enabled = false;
			if (candy.collider2D != null)
			{
				candy.collider2D.enabled = false;
			}
		}
		if (content != null)
		{
			content.enabled = false;
			if (content.collider2D != null)
			{
				content.collider2D.enabled = false;
			}
		}
	}

	public void AddCollector()
	{
		The.gameLogic.AddChild(GamePrefabs.instance.collector, localPosition);
		collector = true;
	}

	public bool CanPassWater()
	{
		// Water passes only through available cells with no content or Normal content, and with no
		// candy or a candy that lets water pass.
		if (cellConfig.isAvalable && (content == null || content.GetCellKind() == CellKind.Normal) && (candy == null || candy.CanPassWater()))
		{
			return true;
		}
		return false;
	}

	public bool CanShuffle()
	{
		// An empty cell cannot be shuffled; otherwise the candy decides.
		if (!(candy == null))
		{
			return candy.CanShuffle();
		}
		return false;
	}
}
