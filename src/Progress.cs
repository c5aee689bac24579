using System.Collections.Generic;

/// <summary>
/// The player's save: the campaigns' scores, the wallet and the artifacts owned.
/// </summary>
public class Progress
{
    public DictionaryFixed<Campaign, CampaignInfo> levels = new DictionaryFixed<Campaign, CampaignInfo>();
    public int rubies;
    public int gold;
    public int stars;
    public List<ArtifactKind> artifacts = new List<ArtifactKind>();
    public Dictionary<SpellKind, int> boosters = new Dictionary<SpellKind, int>();
    public bool noAds;
    public bool premium;

    public static Progress CreateDefaultSave()
    {
        return new Progress();
    }
}
