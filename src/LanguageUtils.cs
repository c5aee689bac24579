using System;
using System.Collections.Generic;

public static class LanguageUtils {
	public static void ChangeLanguage(string language) {
		LanguageConfig.CurrentLanguage = (Language)Enum.Parse(typeof(Language), language);
		Localization.language = language;
		if (GuiBase.onLanguageChange != null) {
			GuiBase.onLanguageChange();
		}
	}

	public static List<Language> GetAllLanguages() {
		return new List<Language>((Language[])Enum.GetValues(typeof(Language)));
	}
}
