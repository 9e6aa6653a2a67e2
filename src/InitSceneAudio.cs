/*
 * At wake, sets this object's playlist volume to 1 when the saved BGM setting is 1 (its default)
 * and to 0 otherwise.
 */
using UnityEngine;
public class InitSceneAudio : MonoBehaviour {

	public PlaylistController gameplayBGM;

	void Awake () {
	
		if(GarnoviaPrefs.GetInt("isBGMEnable",1) == 1) {
			gameObject.GetComponent<PlaylistController>().playlistVolume = 1;
		}
		else {
		    gameObject.GetComponent<PlaylistController>().playlistVolume = 0;
		}
	
	}

}
