/// <summary>
/// Plain content: nothing to clear.
/// </summary>
public class NormalContent : CellContent
{
}
