/*
 * Parses each campaign's level resource once and numbers its levels: Index counts from 1 within
 * the campaign, and IndexTotal runs on across campaigns in the order the dictionary enumerates
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the shipped levels once: Resources/Levels/&lt;Campaign&gt;.txt holds a campaign's levels in
/// play order.
/// </summary>
public static class AllLevels
{
    private static bool loaded;

    public static void InitializeLevels()
    {
        if (loaded)
        {
            return;
        }
        loaded = true;
        int total = 0;
        foreach (KeyValuePair<Campaign, CampaignConfig> pair in CampaignSetup.Campaigns)
        {
            pair.Value.Levels = LevelConfig.Parse(Resources.Load<TextAsset>("Levels/" + pair.Key).text);
            for (int i = 0; i < pair.Value.LevelCount; i++)
            {
                LevelConfig level = pair.Value.Levels[i];
                level.Campaign = pair.Key;
                level.Index = i + 1;
                // With 20 Meadow levels, Castle's first level gets Index 1 and IndexTotal 21.
                level.IndexTotal = ++total;
            }
        }
    }
}
