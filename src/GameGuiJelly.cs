using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board's own panel: moves left and how far the level's targets are.
/// </summary>
public class GameGuiJelly : MonoBehaviour
{
	private static GameGuiJelly instance;

	public UILabel movesLabel;

	public UILabel targetsLabel;

	private void Awake()
	{
		instance = this;
	}

	internal static void Sync()
	{
		GameLogic logic = The.gameLogic;
		LevelConfig level = The.level;
		instance.movesLabel.text = level.Moves > 0 ? string.Format(Localization.Get("MovesLeft"), Mathf.Max(0, logic.movesLeft)) : "";
		List<string> parts = new List<string>();
		for (int i = 0; i < level.targets.Count; i++)
		{
			parts.Add(string.Format("{0} {1}/{2}", LevelConfig.GetItemName(level.targets[i]), Mathf.Min(logic.collected[i], level.targets[i].Count), level.targets[i].Count));
		}
		if (level.WinCondition == WinCondition.JellyCleared)
		{
			parts.Add(string.Format(Localization.Get("JellyLeft"), logic.CountJelly()));
		}
		instance.targetsLabel.text = string.Join(", ", parts.ToArray());
	}

	/// <summary>
	/// While the key's own kill effect shrinks it, the targets wait half a second, flash and run
	/// onArrived.
	/// </summary>
	public static void AnimateKey(CandyObject key, Action onArrived)
	{
		instance.StartCoroutine(instance.KeyArrival(onArrived));
	}

	private IEnumerator KeyArrival(Action onArrived)
	{
		yield return new WaitForSeconds(0.5f);
		UIUtils.AnimateGhost(targetsLabel.gameObject, 2, 0.5f);
		onArrived();
	}
}
