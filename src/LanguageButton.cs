/*
 * Displays one language as a flag and a label, switches the game to that language on click, and
 * shows its selected marker while it is the current language.
 */
using UnityEngine;
using System;

public class LanguageButton : MonoBehaviour {
    public UISprite flag;
    public UILabel label;
    public GameObject selectedObject;
    private Language language;
	private Action onChange;
	
	internal void SetButtonLanguage(Language newLanguage, Action onChangeLanguage) {
		onChange = onChangeLanguage;
		language = newLanguage;
        // The enum name serves as both the sprite name and the label text.
        flag.spriteName = language.ToString();
        label.text = language.ToString();
        UpdateButton();
    }
    
    public void SetLanguage() {
		LanguageUtils.ChangeLanguage(language.ToString());
		
        UpdateButton();
        
        // The callback runs after the switch and this button's update.
        if(onChange != null) {
			onChange();
		}
    }
    
    internal void UpdateButton() {
		if(LanguageConfig.CurrentLanguage == language) {
			NGUITools.SetActive(selectedObject, true);
		} else {
			NGUITools.SetActive(selectedObject, false);
		}
    }
}
