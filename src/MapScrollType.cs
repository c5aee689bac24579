/// <summary>
/// Map scrolling modes: none, one axis, both, or BothVertical.
/// </summary>
public enum MapScrollType
{
    None,
    Horizontal,
    Vertical,
    Both,
    BothVertical
}
