/// <summary>
/// TextureStates indexes its sprite names by these values, so their order matters.
/// </summary>
public enum WidgetState
{
	Normal,
	Active,
	Passive
}
