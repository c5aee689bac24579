/// <summary>
/// Wealth.Consume sends the type's name to analytics with each spend.
/// </summary>
public enum TransactionType
{
	ConvertRubies,
	BuyArtifact
}
