/// <summary>
/// Size suffix of a versus picture's resource name, as in versus-Goblin-Small.
/// </summary>
public enum VersusImageKind
{
	Small
}
