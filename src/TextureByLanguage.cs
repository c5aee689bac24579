using UnityEngine;
using System.Collections.Generic;

public class TextureByLanguage : MonoBehaviour {
	// One texture a Language value, in the enum's order.
	public List<Texture> textures = new List<Texture>();

	public void UpdateLanguage(UITexture texture) {
		texture.mainTexture = textures[(int)LanguageConfig.CurrentLanguage];
	}
}
