/*
 * Keeps the sibling UITexture's image matched to the current language by handing it to an assigned
 * TextureByLanguage on Awake, on OnEnable and on each language change.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
[ExecuteInEditMode]
public class TextureByLanguageLoader : MonoBehaviour {
	public TextureByLanguage textureByLanguage = null;

	private UITexture texture = null;

	// Use this for initialization
	void Awake () {
		// Cached before the first update, so UpdateLanguage has a texture to pass.
		texture = gameObject.GetComponent<UITexture>();
		UpdateLanguage();
		GuiBase.onLanguageChange += UpdateLanguage;
	}

	void OnDestroy() {
		GuiBase.onLanguageChange -= UpdateLanguage;
	}

	void OnEnable() {
		UpdateLanguage();
	}
	
	public void UpdateLanguage() {
		if (textureByLanguage != null) {
			textureByLanguage.UpdateLanguage(texture);			
		}
	}
}
