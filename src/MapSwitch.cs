/*
 * Controls the world map: which of the worlds 0 to 2 (forest, desert, tundra by their name keys)
 * is shown, the left and right world buttons, the world name label, and each world's colliders,
 * cloud borders and props. MapSwitchToCurrent and FastMapSwitch centre the map directly.
 * MoveToAnotherWorld chains a cloud-in animation, the world swap and centring, then a cloud-out,
 * through CloudController callbacks. The root node of each world is world * 10. Background
 * textures for worlds 1 and 2 are loaded from Resources only when first needed.
 */
using UnityEngine;
using System;

public class MapSwitch : MonoBehaviour {

    public static MapSwitch instance;
	public int currentMap;
	
	public GameObject leftButton;
	public GameObject rightButton;
	public UILabel worldNameLabel;

	public Transform[] mapZoneColliders;
	public Transform[] cloudsBlockingZoneBorders;
	public Transform[] staticPropsInTheScene;

	public bool firstPlay = false;

	public UITexture[] mapBackgrounds;
	public GameObject mapAssetRoot;

	/// <summary>
	/// Caches each background's depth the first time it is read, so later depth changes cannot move
	/// the base.
	/// </summary>
	private int?[] mapBackgroundBaseDepths;

	/// <summary>
	/// Creates the cache at mapBackgrounds' size on first use and fills an entry on its first
	/// request; a background first read at depth 5, for example, returns 3 on every call.
	/// </summary>
	private int MapBackgroundDepth(int index)
	{
		if (mapBackgroundBaseDepths == null)
			mapBackgroundBaseDepths = new int?[mapBackgrounds.Length];
		if (mapBackgroundBaseDepths [index] == null)
			mapBackgroundBaseDepths [index] = mapBackgrounds [index].depth;
		return mapBackgroundBaseDepths [index].Value - 2;
	}

	/// <summary>
	/// Indexed by world - 1: world 1 uses the first name and world 2 the second; world 0 has no
	/// entry.
	/// </summary>
	public static string[] mapBackgroundTextureName = new string[] {
		"DesertFinal",
		"tundraFinal"
	};

	void OnDestroy()
	{
		instance = null;
	}

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {

		// A current run stage of -1 marks the first play, and only then does Start switch the map
		// itself.
		if(PlayerData.GetCurrentRunStage() == -1) {
			firstPlay = true;
			FastMapSwitch ();
		}
	} 

	/// <summary>
	/// Centres the map on the given world without clouds; the buttons and label stay hidden until
	/// the move's callback shows them again.
	/// </summary>
	public void MapSwitchToCurrent(int map)
	{
		ShowButtons(false);
		worldNameLabel.gameObject.SetActive (false);
		currentMap = map;
		
			LoadMapAssets (map);
			CenteringMap.instance.MoveMapToNode (map * 10,
                                                 delegate {
				UpdateLevelName ();
				                                  UpdateButtons (map);
			                                  }
		                                    );
	}
	
	public void FastMapSwitch()
	{
		
		ShowButtons(false);
		worldNameLabel.gameObject.SetActive (false);

		// Picks the highest unlocked world: 0 by default, 1 if desert is unlocked, 2 if tundra is,
		// with the later check winning. On first play, the saved last-played world replaces this
		// choice, and it is 0 when the key is absent.
		int stage = 0;
		if (BonSinglatonTemplate<PlayerData>.instance.GetWorldUnlock(UnlockAbleWorld.Desert)) {
			stage = 1;
		}
		if (BonSinglatonTemplate<PlayerData>.instance.GetWorldUnlock(UnlockAbleWorld.Tundra)) {
			stage = 2;
		}
        if (firstPlay) stage = PlayerPrefs.GetInt("LastPlayedWorld");
		LoadMapAssets (stage);
		CenteringMap.instance.MoveMapToNode (stage * 10,
                                                delegate {
													// This callback sets the buttons from SwitchWorld's
													// worldStage, not from the stage chosen above.
													UpdateButtons ((int)SwitchWorld.instance.worldStage);
			UpdateLevelName ();

		                                  }
		                                );
		
	}
	
	public void ShowButtons(bool isShow)
	{
		rightButton.gameObject.SetActive (isShow);
		leftButton.gameObject.SetActive (isShow);
	}
	
	/// <summary>
	/// The right button appears only when the next world is unlocked, and the left button appears
	/// on worlds 1 and 2. Then only the current stage's colliders, borders and props are turned on.
	/// The three arrays are indexed together, so each must be at least as long as mapZoneColliders,
	/// and stage must be a valid index.
	/// </summary>
	public void UpdateButtons(int stage)
	{
		ShowButtons (false);
		if (stage == 0 && BonSinglatonTemplate<PlayerData>.instance.GetWorldUnlock(UnlockAbleWorld.Desert))
			rightButton.gameObject.SetActive (true);

		if (stage == 1) {
			if (BonSinglatonTemplate<PlayerData>.instance.GetWorldUnlock(UnlockAbleWorld.Tundra))
				rightButton.gameObject.SetActive (true);
			leftButton.gameObject.SetActive (true);
		}
		
		if (stage == 2) {
			rightButton.gameObject.SetActive (false);
			leftButton.gameObject.SetActive (true);
		}

		for (int i = 0; i < mapZoneColliders.Length; ++i) {
			mapZoneColliders [i].gameObject.SetActive (false);
			cloudsBlockingZoneBorders [i].gameObject.SetActive (false);
			staticPropsInTheScene [i].gameObject.SetActive (false);
		}

		mapZoneColliders [stage].gameObject.SetActive (true);
		cloudsBlockingZoneBorders [stage].gameObject.SetActive (true);
		staticPropsInTheScene [stage].gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Shows the vignette, hides the buttons and plays the clouds in. When they finish, it swaps
	/// the world's zone objects, places the flag and the Rama marker, loads assets and centres the
	/// map. After centring, it plays the clouds out, hiding the vignette when they start; when they
	/// end, it updates the buttons if isShowButtons is set and calls callback if it is not null.
	/// </summary>
	public void MoveToAnotherWorld(int world, System.Action callback, bool isShowButtons)
	{
		VignetteBlocker.Show ();
		ShowButtons (false);
		
		currentMap = world;
		
		CloudController.instance.onEndCloudIn = delegate {

			for (int i = 0; i < mapZoneColliders.Length; ++i) {
				mapZoneColliders [i].gameObject.SetActive (false);
				cloudsBlockingZoneBorders [i].gameObject.SetActive (false);
				staticPropsInTheScene [i].gameObject.SetActive (false);
			}
			
			mapZoneColliders [world].gameObject.SetActive (true);
			cloudsBlockingZoneBorders [world].gameObject.SetActive (true);
			staticPropsInTheScene [world].gameObject.SetActive (true);
			
			int lastReachStageIndex = BonSinglatonTemplate<PlayerData>.instance.GetLastReachStageIndex ();
			// In world 0 with the last reached stage at 10 or more, the flag goes to
			// WORLD_LENGTH[0]. In world 1 with 20 or more, it goes to WORLD_LENGTH[1] + 10.
			// Otherwise it goes to the last reached stage itself; world 1 with stage 15, for
			// example, places it at 15.
			int stage = (world == 0 && lastReachStageIndex >= 10) ? GlobalData.WORLD_LENGTH[0] : ((world == 1 && lastReachStageIndex >= 20) ? GlobalData.WORLD_LENGTH[1] + 10 : lastReachStageIndex);
			DotLineController.instance.SetFlag (stage);

			DotLineController.instance.SetRama (world * 10);

			LoadMapAssets (world);
			CenteringMap.instance.MoveMapToNode (world * 10,
                                                    delegate {
				
				// Clearing onEndCloudIn here and onEndCloudOut below stops later cloud animations
				// from repeating these steps.
				CloudController.instance.onEndCloudIn = null;
												CloudController.instance.onStartCloudOut = delegate {
					VignetteBlocker.Hide ();
					CloudController.instance.onEndCloudOut = delegate {
						CloudController.instance.onEndCloudOut = null;
						if(isShowButtons)
						UpdateButtons(world);	
						
						if(callback != null)
						callback();	
					
						
					};
				};
				CloudController.instance.PlayAnimationCloudOut ();
				UpdateLevelName ();
			                                 }
			                                );
		};
		CloudController.instance.PlayAnimationCloudIn ();
	}
	
	/// <summary>
	/// Sets the label's font, then its localized world name from SwitchWorld's worldStage; a value
	/// outside 0 to 2 keeps the previous text.
	/// </summary>
	public void UpdateLevelName()
	{
		worldNameLabel.gameObject.SetActive(true);
		int a = (int) SwitchWorld.instance.worldStage;
		BonMonoSinglaton<Nut_StringLocalize>.instance.SetFontOnLabel(worldNameLabel);

		switch(a)
		{
			case 0:
				worldNameLabel.text = Language.Get("TeamPreview_PopUp_MapName_Forest");
				break;
			case 1:
				worldNameLabel.text = Language.Get("TeamPreview_PopUp_MapName_Desert");
				break;
			case 2:
				worldNameLabel.text = Language.Get("TeamPreview_PopUp_MapName_Tundra");
				break;
			default:
				break;
		}
		
	}

	/// <summary>
	/// Uses the same stage-to-name mapping for sharing text and returns an empty string for any
	/// other stage.
	/// </summary>
	public string UpdateLevelNameOnFacebookSharing()
	{
		int a = (int) SwitchWorld.instance.worldStage;
		string worldName = string.Empty;
		
		switch(a)
		{
			case 0:
				worldName = Language.Get("FACEBOOK_SHARING_WORLD_FOREST");
				break;
			case 1:
				worldName = Language.Get("FACEBOOK_SHARING_WORLD_DESERT");
				break;
			case 2:
				worldName = Language.Get("FACEBOOK_SHARING_WORLD_TUNDRA");
				break;
			default:
				break;
		}	
		return worldName;
	}

	/// <summary>
	/// World 0 needs nothing here. World 1 also starts its sand sprite after 0.2 seconds. Worlds 1
	/// and 2 both place background world - 1 below its base depth and load its texture only if none
	/// is set yet.
	/// </summary>
	public void LoadMapAssets(int world) {
		if (world == 0) {

            return;
        }

        if (world == 1) {
            TimerAlarm.LazyTimer(0.2f, delegate {
                Nut_SandSprite.instance.Initialize();
            }, false);
			// The depth is set to 2 below the background's original depth, however often this runs.
			mapBackgrounds [world - 1].depth = MapBackgroundDepth (world - 1);
		} else {
			mapBackgrounds [world - 1].depth = MapBackgroundDepth (world - 1);		
		}

		if (mapBackgrounds [world - 1].mainTexture == null)
			mapBackgrounds [world - 1].mainTexture = Resources.Load ("Textures/Map/" + mapBackgroundTextureName [world - 1]) as Texture;

			

	}

}
