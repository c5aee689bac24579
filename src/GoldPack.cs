/// <summary>
/// Gold pack sizes; each keys a GoldPackConfig in RubySetup.GoldExchangeRatesDict.
/// </summary>
public enum GoldPack
{
	Small,
	Medium,
	Big
}
