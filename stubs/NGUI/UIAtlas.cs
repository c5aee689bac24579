// Stand-in for NGUI's UIAtlas: the list of sprites that sprites can name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour {
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name) {
		return spriteList.Find(s => s.name == name);
	}
}
