/*
 * Holds a static master reference. On Start and on each scene load, it finds the GameObject named
 * PlaylistController, caches the first AudioSource on it, and resets overrideVolume to 1.
 * DontDestroyOnLoad keeps the component alive across scenes, which is why OnLevelWasLoaded
 * refreshes the cache.
 */
using UnityEngine;

public class Nut_VolumeAdjust : MonoBehaviour {
	public static Nut_VolumeAdjust master;

	private GameObject _tmpPlaylistController;
	private AudioSource _tmpAudioSource;
	private const string START_SCREEN_KEYLIST = "Start Screen BGM";
	private const string MAP_SCENE_KEYLIST = "Map Scene BGM";
	private const string GAMEPLAY_KEYLIST = "Gameplay BGM";
	private const string PLAYLIST_OBJECT_NAME = "PlaylistController";

	public static float overrideVolume = 1.0F;
	public static bool isOverrideVolume = true;
	private bool isSetbyGroup = true;

	private void Awake()
	{
		// Only the first instance becomes master; later instances leave it unchanged.
		if (master == null) 
		{
			master = this;
		}
	}

	void Start () {
		InitSource();
		DontDestroyOnLoad(this);
	}

	private void OnLevelWasLoaded(int _level){
		InitSource();
	}

	private void InitSource(){
		_tmpPlaylistController = GameObject.Find (PLAYLIST_OBJECT_NAME);
		_tmpAudioSource = _tmpPlaylistController.GetComponents<AudioSource> () [0];
		overrideVolume = 1;
	}
		
	void Update () {
		if (master == this && !isOverrideVolume) {
			return;
		}
	}
}
