// Stand-in for the DarkTonic MasterAudio plug-in (MasterAudio, PlaylistController); see README.
// Plays nothing: it keeps which sound groups are playing, the bus volumes/mutes/pauses and the playlist's
// volume/mute/pause that the settings and pause screens change. Most callers name MasterAudio without a
// using-line, so the types are global; the namespace DarkTonic.MasterAudio exists for the files that import it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MasterAudio
{
    private static readonly HashSet<string> playing = new HashSet<string>();
    private static readonly Dictionary<string, float> busVolumes = new Dictionary<string, float>();
    private static readonly HashSet<string> mutedBuses = new HashSet<string>();
    private static readonly HashSet<string> pausedBuses = new HashSet<string>();
    private static float playlistVolume = 1f;
    private static bool playlistMuted;
    private static bool playlistPaused;

    public static void PlaySound(string soundGroupName, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f,
        string variationName = null, bool isChaining = false, bool isSingleSoundGroup = false)
    {
        if (!string.IsNullOrEmpty(soundGroupName)) playing.Add(soundGroupName);
    }

    public static void StopAllOfSound(string soundGroupName)
    {
        playing.Remove(soundGroupName);
    }

    /// <summary>Stops every sound and the playlist (passed to callers as a System.Action).</summary>
    public static void StopEverything()
    {
        playing.Clear();
        playlistPaused = true;
    }

    public static void MuteBus(string busName) { mutedBuses.Add(busName); }
    public static void UnmuteBus(string busName) { mutedBuses.Remove(busName); }
    public static void PauseBus(string busName) { pausedBuses.Add(busName); }
    public static void UnpauseBus(string busName) { pausedBuses.Remove(busName); }

    /// <summary>Sets the bus volume at once (nothing sounds to fade) and then calls back.</summary>
    public static void FadeBusToVolume(string busName, float newVolume, float fadeTime, Action completionCallback = null)
    {
        busVolumes[busName] = newVolume;
        if (completionCallback != null) completionCallback();
    }

    public static void MutePlaylist() { playlistMuted = true; }
    public static void UnmutePlaylist() { playlistMuted = false; }
    public static void PausePlaylist() { playlistPaused = true; }
    public static void ResumePlaylist() { playlistPaused = false; }

    public static void FadePlaylistToVolume(float targetVolume, float fadeTime)
    {
        playlistVolume = targetVolume;
    }

    // Read-only views of the kept state, for the host's output and the tests.
    public static bool IsPlaying(string soundGroupName) { return playing.Contains(soundGroupName); }
    public static bool IsBusMuted(string busName) { return mutedBuses.Contains(busName); }
    public static bool IsBusPaused(string busName) { return pausedBuses.Contains(busName); }
    public static float GetBusVolume(string busName) { float v; return busVolumes.TryGetValue(busName, out v) ? v : 1f; }
    public static float PlaylistVolume { get { return playlistVolume; } }
    public static bool IsPlaylistMuted { get { return playlistMuted; } }
    public static bool IsPlaylistPaused { get { return playlistPaused; } }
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
