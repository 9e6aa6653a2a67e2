using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Background music of the Gameplay scene: one playlist controller per track, and the track
/// playing is the one at full playlist volume (none when BGM is switched off in the settings).
/// </summary>
public class GameplaySoundController : MonoBehaviour {

	private const string PARAM_LEVEL_TUBE_SFX = "[SFX]-Blink Effect-01";

	public static GameplaySoundController instance;

	public PlaylistController gameplayBGM;
	public PlaylistController bossBGM;
	public PlaylistController bigBossBGM;
	public PlaylistController mapSceneBGM;

	void Awake() {
		instance = this;
	}

	public void PlayGameplayBGM() {
		Play(gameplayBGM);
	}

	public void PlayBossBGM() {
		Play(bossBGM);
	}

	public void PlayBigBossBGM() {
		Play(bigBossBGM);
	}

	public void PlayMapSceneBGM() {
		Play(mapSceneBGM);
	}

	public void SetPauseGameplayBGM(bool isPause) {
		if (isPause) {
			MasterAudio.PausePlaylist();
		} else {
			MasterAudio.ResumePlaylist();
		}
	}

	public void PlayLevelTubeSound() {
		MasterAudio.PlaySound(PARAM_LEVEL_TUBE_SFX);
	}

	void Play(PlaylistController track) {
		bool isBGMEnable = GarnoviaPrefs.GetInt("isBGMEnable", 1) == 1;
		PlaylistController[] tracks = { gameplayBGM, bossBGM, bigBossBGM, mapSceneBGM };
		for (int i = 0; i < tracks.Length; i++) {
			if (tracks[i] != null) {
				tracks[i].playlistVolume = (tracks[i] == track && isBGMEnable) ? 1 : 0;
			}
		}
	}
}
