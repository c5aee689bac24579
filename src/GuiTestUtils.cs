using System.Linq;
using UnityEngine;

/// <summary>
/// Made-up game state for trying screens out of play.
/// </summary>
public static class GuiTestUtils {
	/// <summary>
	/// A game that does not run, with a score up to twice the dev level's three stars.
	/// </summary>
	public static GameLogic GenerateRandomGameLogic() {
		GameLogic gameLogic = new GameObject("TestGameLogic").AddComponent<GameLogic>();
		gameLogic.enabled = false;
		gameLogic.score = Random.Range(0, 2 * GetDevLevel().GetNeededScoreFor(3));
		return gameLogic;
	}

	public static LevelConfig GetDevLevel() {
		AllLevels.InitializeLevels();
		return CampaignSetup.Campaigns.Values.First().Levels[0];
	}
}
