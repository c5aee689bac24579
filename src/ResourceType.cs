/// <summary>
/// Kinds GuiBase refreshes listeners for; Wealth.Add raises Ruby whenever rubies change.
/// </summary>
public enum ResourceType
{
    Ruby,
    Friends
}
