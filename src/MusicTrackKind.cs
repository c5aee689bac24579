/// <summary>
/// Music tracks: Music.Play loads "Music/" plus the member name from Resources.
/// </summary>
public enum MusicTrackKind
{
    Map
}
