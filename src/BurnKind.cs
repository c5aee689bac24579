/// <summary>
/// Direct: burned in a tapped group or by a booster. Splash: hit by another piece going off.
/// </summary>
public enum BurnKind
{
	Direct,
	Splash
}
