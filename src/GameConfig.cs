/// <summary>
/// The build's identity: bundleID names the game's page in the store.
/// </summary>
public class GameConfig
{
	public string bundleID = GlobalSetup.Get("bundleID");
}
