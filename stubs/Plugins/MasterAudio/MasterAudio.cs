// Stand-in for the DarkTonic MasterAudio plug-in (MasterAudio, PlaylistController); see README.
// Plays nothing and keeps nothing: the calls are accepted and do no more. Most callers name MasterAudio without a
// using-line, so the types are global; the namespace DarkTonic.MasterAudio exists for the files that import it.
using System;
using UnityEngine;

public static class MasterAudio
{
    public static void PlaySound(string soundGroupName, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f,
        string variationName = null, bool isChaining = false, bool isSingleSoundGroup = false)
    {
    }

    public static void StopAllOfSound(string soundGroupName)
    {
    }

    /// <summary>Stops every sound and the playlist (passed to callers as a System.Action).</summary>
    public static void StopEverything()
    {
    }

    public static void MuteBus(string busName) { }
    public static void UnmuteBus(string busName) { }
    public static void PauseBus(string busName) { }
    public static void UnpauseBus(string busName) { }

    /// <summary>Calls back at once (nothing sounds to fade).</summary>
    public static void FadeBusToVolume(string busName, float newVolume, float fadeTime, Action completionCallback = null)
    {
        if (completionCallback != null) completionCallback();
    }

    public static void MutePlaylist() { }
    public static void UnmutePlaylist() { }
    public static void PausePlaylist() { }
    public static void ResumePlaylist() { }

    public static void FadePlaylistToVolume(float targetVolume, float fadeTime)
    {
    }
}

/// <summary>The background-music player component; the scene sets its volume from the music setting.</summary>
public class PlaylistController : MonoBehaviour
{
    public float playlistVolume = 1f;
}

namespace DarkTonic.MasterAudio
{
    /// <summary>Marks the namespace that some callers import; the audio types themselves are global.</summary>
    internal static class NamespaceMarker
    {
    }
}
