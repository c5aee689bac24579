/// <summary>
/// Holds the active language, English until LanguageUtils.ChangeLanguage sets another.
/// </summary>
public static class LanguageConfig {
	public static Language CurrentLanguage = Language.English;
}
