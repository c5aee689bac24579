/*
 * Ranks one level's best scores: the player's own, then each playing friend's from the progress
 * the network gave. Zero scores drop out, and the rest become lines numbered from 1, highest
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The best scores of the player and the friends on a level, best first.
/// </summary>
public class FriendsScores : MonoBehaviour
{
	public UILabel scoresLabel;

	public void SetLevelConfig(LevelConfig level)
	{
		scoresLabel.text = GetScoresText(level.Campaign, level.Index);
	}

	internal static string GetScoresText(Campaign campaign, int levelIndex)
	{
		List<KeyValuePair<string, int>> scores = new List<KeyValuePair<string, int>>();
		scores.Add(new KeyValuePair<string, int>(Friends.GetMyInfo().name, ProgressLogic.GetLevelScores(campaign, levelIndex)));
		foreach (FriendInfo friend in Friends.GetFriends())
		{
			// GetAdditionalData calls back before it returns, so each friend's score is already in
			// the list when the join runs.
			friend.GetAdditionalData((response, info) =>
			{
				CampaignInfo campaignInfo;
				int score;
				if (response.campaigns.levels.TryGetValue(campaign, out campaignInfo) && campaignInfo.levelScores.TryGetValue(levelIndex, out score))
				{
					scores.Add(new KeyValuePair<string, int>(info.name, score));
				}
			});
		}
		// OrderByDescending keeps equal scores in list order, so on a tie the player stays above
		// the friends.
		return string.Join("\n", scores.Where(pair => pair.Value > 0).OrderByDescending(pair => pair.Value)
			.Select((pair, i) => (i + 1) + ". " + pair.Key + " " + pair.Value).ToArray());
	}
}
