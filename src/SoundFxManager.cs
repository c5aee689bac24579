using UnityEngine;

/// <summary>
/// The sound effects of the board; the clips are set in the Game scene.
/// </summary>
public class SoundFxManager : MonoBehaviour
{
	internal static SoundFxManager instance;

	public AudioClip wrongClick;

	public AudioClip candyDrop;

	public AudioClip destroyOfNormalCandy;

	public AudioClip destroyOfCage;

	public AudioClip destroyOfBalloon;

	public AudioClip destroyOfQuadCandy;

	public AudioClip destroyOfCremeCandy;

	public AudioClip destroyOfJelly;

	public AudioClip cremeDouble;

	public AudioClip gold1CremeDouble;

	public AudioClip gold2CremeDouble;

	public AudioClip gold3CremeDouble;

	public AudioClip collectedToy;

	public AudioClip collectedGold1;

	public AudioClip collectedGold2;

	public AudioClip collectedGold3;

	public AudioClip collectedLaser;

	public AudioClip collectedKey;

	public AudioClip collectedAnimal;

	public AudioClip collectedHarvest;

	private int lastDropFrame = -1;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Pieces landing in the same frame make one sound.
	/// </summary>
	public void PlayCandyDropSound()
	{
		if (lastDropFrame != Time.frameCount)
		{
			lastDropFrame = Time.frameCount;
			SoundUtils.PlaySound(candyDrop, 1f);
		}
	}
}
