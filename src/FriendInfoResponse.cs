using System;

/// <summary>
/// What the network tells about a friend: the campaigns' best scores, from the text
/// "Campaign: score score ...; Campaign: ..." (one score a level from the first, 0 for not won).
/// </summary>
public class FriendInfoResponse
{
	public Progress campaigns = new Progress();
	private string text;

	public FriendInfoResponse(string progress)
	{
		text = progress;
		foreach (string part in progress.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] words = part.Split(new char[] { ':', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0] == "-")
			{
				continue;
			}
			CampaignInfo info = new CampaignInfo();
			for (int i = 1; i < words.Length; i++)
			{
				if (int.Parse(words[i]) > 0)
				{
					info.levelScores[i] = int.Parse(words[i]);
					info.lastLevel = i;
				}
			}
			campaigns.levels[(Campaign)Enum.Parse(typeof(Campaign), words[0], true)] = info;
		}
	}

	public override string ToString()
	{
		return text;
	}
}
