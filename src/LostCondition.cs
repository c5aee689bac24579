/// <summary>
/// Why a level is lost: GetLostTargetText looks up "Lost" plus the member name.
/// </summary>
public enum LostCondition
{
	ManualLost,
	NoMoves,
	NoTime
}
