/*
 * Sets a sprite by name; the target must carry a UISprite.
 */
using UnityEngine;

public static class SdUtils
{
	public static void SetSpriteName(GameObject target, string spriteName)
	{
		target.GetComponent<UISprite>().spriteName = spriteName;
	}
}
