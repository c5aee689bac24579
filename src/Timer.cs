using UnityEngine;

/// <summary>
/// Measures a span of game time from its creation.
/// </summary>
public class Timer
{
	private float start;

	private float duration;

	public Timer(float duration)
	{
		start = Time.time;
		this.duration = duration;
	}

	public bool IsEnded()
	{
		return Time.time >= start + duration;
	}

	public float GetCompletePercent()
	{
		return Mathf.Clamp01((Time.time - start) / duration);
	}
}
