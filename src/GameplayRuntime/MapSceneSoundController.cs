using System.Collections;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Map-scene jingles (level-up reward, summon, fusion, evolution): the music is turned down while
/// the jingle plays and turned up again afterwards.
/// </summary>
public class MapSceneSoundController : MonoBehaviour {

	private const float PARAM_DUCK_VOLUME = 0.2f;
	private const float PARAM_FADE_TIME = 0.3f;

	public static MapSceneSoundController instance;

	/// <summary>
	/// How long the music stays down for a jingle.
	/// </summary>
	public float fanfareDuration = 2.5f;

	void Awake() {
		instance = this;
	}

	public void PlayFanfare(string soundName) {
		MasterAudio.PlaySound(soundName);
		MasterAudio.FadePlaylistToVolume(PARAM_DUCK_VOLUME, PARAM_FADE_TIME);
		StopCoroutine("RestoreMusic");
		StartCoroutine("RestoreMusic");
	}

	IEnumerator RestoreMusic() {
		yield return new WaitForSeconds(fanfareDuration);
		MasterAudio.FadePlaylistToVolume(1f, PARAM_FADE_TIME);
	}
}
