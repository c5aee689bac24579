/// <summary>
/// Shared holder of the game's current objects.
/// </summary>
public static class The
{
	public static GameLogic gameLogic;

	public static LevelConfig level;

	public static Section section;

	public static GameKind gameKind;

	public static Progress progress;

	public static PaymentService paymentService = new PaymentService();

	public static GameConfig config = new GameConfig();
}
