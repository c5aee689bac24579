/// <summary>
/// Lock states: open, locked, or held back by unmet requirements.
/// </summary>
public enum UnlockState
{
    Unlocked,
    Locked,
    RequirementsNotMet
}
