using UnityEngine;

/// <summary>
/// The background music: one looping source that outlives scene loads.
/// </summary>
public static class Music
{
    private static AudioSource source;
    private static MusicTrackKind current;
    private static MusicTrackKind previous;

    /// <summary>
    /// A track already playing goes on; with keepPrevious, RestorePrevious brings back the one it
    /// replaced.
    /// </summary>
    public static void Play(MusicTrackKind track, bool keepPrevious = false)
    {
        if (keepPrevious)
        {
            previous = current;
        }
        current = track;
        if (source == null)
        {
            GameObject music = new GameObject("Music");
            Object.DontDestroyOnLoad(music);
            source = music.AddComponent<AudioSource>();
            source.loop = true;
        }
        if (!source.isPlaying || source.clip.name != track.ToString())
        {
            source.clip = Resources.Load<AudioClip>("Music/" + track);
            source.Play();
        }
    }

    public static void RestorePrevious()
    {
        Play(previous);
    }
}
