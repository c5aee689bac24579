using UnityEngine;
using System;

public class LanguageButton : MonoBehaviour {
    public UISprite flag;
    public UILabel label;
    public GameObject selectedObject;
    private Language langauge;
	private Action onChange;
	
	internal void SetButtonLanguage(Language newLangauge, Action onChangeLangauge) {
		onChange = onChangeLangauge;
		langauge = newLangauge;
        // The atlas needs a flag sprite named after each Language value, since the sprite name and
        // the label use the same text.
        flag.spriteName = langauge.ToString();
        label.text = langauge.ToString();
        UpdateButton();
    }
    
    /// <summary>
    /// Only this button's marker is refreshed here. onChange lets the owner update the other
    /// buttons.
    /// </summary>
    public void SetLanguage() {
		LanguageUtils.ChangeLanguage(langauge.ToString());
		
        UpdateButton();
        
        if(onChange != null) {
			onChange();
		}
    }
    
    internal void UpdateButton() {
		if(LanguageConfig.CurrentLanguage == langauge) {
			NGUITools.SetActive(selectedObject, true);
		} else {
			NGUITools.SetActive(selectedObject, false);
		}
    }
}
