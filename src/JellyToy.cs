using UnityEngine;

/// <summary>
/// A jelly holding a toy, worth clearing first.
/// </summary>
public class JellyToy : Jelly
{
	protected override AudioClip GetClearSound()
	{
		return SoundFxManager.instance.collectedToy;
	}

	public override int GetEstimatedScore()
	{
		return 1000;
	}
}
