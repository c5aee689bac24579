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

	/// <summary>
	/// The unit's form for the count from the table: the key itself for one, key + "2" for the
	/// Russian few (2-4, 22-24...), key + "5" for the rest: 1 Hammer, 3 Hammer2, 5 Hammer5.
	/// </summary>
	public static string GetUnits(int count, string unit, Language? language = null) {
		int last = count % 10;
		if ((language ?? LanguageConfig.CurrentLanguage) != Language.Russian || count % 100 / 10 == 1) {
			return Localization.Get(count == 1 ? unit : unit + "5");
		}
		return Localization.Get(last == 1 ? unit : last >= 2 && last <= 4 ? unit + "2" : unit + "5");
	}
}
