using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a sprite of its object per WidgetState; spriteNames is indexed by the state.
/// </summary>
public class TextureStates : MonoBehaviour
{
	public List<string> spriteNames = new List<string>();

	/// <summary>
	/// False when there is no sprite for that state, so the caller marks the state its own way.
	/// </summary>
	public bool SetState(WidgetState state)
	{
		UISprite sprite = GetComponent<UISprite>();
		int index = (int)state;
		if (sprite == null || spriteNames.Count <= index || string.IsNullOrEmpty(spriteNames[index]))
		{
			return false;
		}
		sprite.spriteName = spriteNames[index];
		return true;
	}
}
