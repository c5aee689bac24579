using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board's prefabs: pieces named after their kind (and colour, e.g. NormalRed), contents named
/// after their cell kind, and the shared extras.
/// </summary>
public class GamePrefabs : MonoBehaviour
{
	internal static GamePrefabs instance;

	public List<GameObject> pieces;

	public List<GameObject> contents;

	public GameObject normalContent;

	public GameObject emptyCage;

	public GameObject cage;

	public GameObject collector;

	public GameObject water;

	public GameObject starParticles;

	public Shader ObjectsShader;

	private void Awake()
	{
		instance = this;
	}

	public GameObject GetPrefab(ItemKind kind)
	{
		return Find(pieces, kind.ToString(), true);
	}

	/// <summary>
	/// A kind with no prefab of that colour uses its plain prefab.
	/// </summary>
	public GameObject GetPrefab(ItemKind kind, ColorKind color)
	{
		return Find(pieces, kind.ToString() + color, false) ?? GetPrefab(kind);
	}

	public GameObject GetPrefab(CellKind kind, bool required)
	{
		return Find(contents, kind.ToString(), required);
	}

	private static GameObject Find(List<GameObject> prefabs, string name, bool required)
	{
		GameObject prefab = prefabs.Find(p => p.name == name);
		if (prefab == null && required)
		{
			Debug.LogError("No prefab " + name);
		}
		return prefab;
	}
}
