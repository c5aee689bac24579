/// <summary>
/// One campaign's part of a save: best score by level index (from 1) and the last level won.
/// </summary>
public class CampaignInfo
{
    public DictionaryFixed<int, int> levelScores = new DictionaryFixed<int, int>();
    public int lastLevel;
}
