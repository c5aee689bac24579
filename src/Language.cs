/// <summary>
/// Interface languages: LanguageUtils.ChangeLanguage parses a member's name, and GetAllLanguages
/// lists every member.
/// </summary>
public enum Language {
	English,
	Russian
}
