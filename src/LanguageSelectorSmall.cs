/*
 * Language picker: Start fills the option table with one LanguageButton per Language, each calling
 * OnLanguageChanged when chosen. Choosing a language refreshes every button and folds the panel.
 * The static instance holds the last selector awakened, and OnDestroy clears it only while it
 * still points to that selector.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageSelectorSmall : MonoBehaviour {
	public static LanguageSelectorSmall instance;

	public UITable optionPanel;
	public LanguageButton buttonPrefab;
	public bool alwaysShow;
	internal bool optionPanelShown;

	private List<LanguageButton> buttons = new List<LanguageButton>();

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	void Start() {
		foreach (var language in LanguageUtils.GetAllLanguages()) {
			var button = NGUITools.AddChild(optionPanel.gameObject, buttonPrefab.gameObject).GetComponent<LanguageButton>();
			button.name = language.ToString();
			button.SetButtonLanguage(language, OnLanguageChanged);
			buttons.Add(button);
		}
		ShowOptions(alwaysShow);
		optionPanel.Reposition();
	}

	/// <summary>
	/// The selector's own button opens and closes the option panel.
	/// </summary>
	public void ToggleOptions() {
		ShowOptions(!optionPanelShown);
	}

	private void ShowOptions(bool show) {
		// alwaysShow overrides any hide request, so with it set, neither ToggleOptions nor a
		// language change can close the panel.
		optionPanelShown = show || alwaysShow;
		NGUITools.SetActive(optionPanel.gameObject, optionPanelShown);
	}

	private void OnLanguageChanged() {
		foreach (var button in buttons) {
			button.UpdateButton();
		}
		ShowOptions(false);
	}
}
