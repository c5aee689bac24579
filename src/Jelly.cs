using UnityEngine;

/// <summary>
/// A single jelly layer (plain or gold); cleared, the cell gets plain content.
/// </summary>
public class Jelly : CellContent
{
	public override void ClearContent()
	{
		SoundUtils.PlaySound(GetClearSound(), 1f);
		Instantiate(GamePrefabs.instance.starParticles, transform.position, Quaternion.identity);
		cell.AddNormalContent();
		Destroy(gameObject);
	}

	protected virtual AudioClip GetClearSound()
	{
		return SoundFxManager.instance.destroyOfJelly;
	}
}
