/// <summary>
/// The partner (store platform) the game is built for.
/// </summary>
public static class PartnerSetup
{
	public static PartnerConfig currentPartnerConfig = new PartnerConfig();
}
