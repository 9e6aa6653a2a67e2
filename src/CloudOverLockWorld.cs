/*
 * Controls the cloud covers over the Desert and Tundra worlds. It syncs world-unlock flags and
 * snow at load, unlocks worlds by stage progress or through an upload via RestAPIController, and
 * plays a timed open-then-hide cloud animation. World unlock state is read and written through
 * PlayerData, and a static instance refers to the live component.
 */
using UnityEngine;
using System.Collections.Generic;
using RestAPI.Module;

public class CloudOverLockWorld : MonoBehaviour 
{
	private const float CLOUD_OPEN_DELAY = 1.5f;

	private const string LEFT_ANIM_KEY = "CloudOverAnim_Left";
	private const string RIGHT_ANIM_KEY = "CloudOverAnim_Right";

	private const float MIN_SCALE = 2.7f;
	private const float MAX_SCALE = 4.1f;

	private const float MIN_SPEED = 0.75f;
	private const float MAX_SPEED = 1.25f;

	public static CloudOverLockWorld instance = null;
	public delegate void UnlockWorldDelegate();

	public GameObject[] cloudMovingDesert;
	public GameObject[] cloudMovingTundra;

	public GameObject cloudLockDesert_Anim;
	public GameObject cloudLockTundra_Anim;

	public GameObject snowParticle;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Start()
	{

	}

	void RandomValueMovingCloud(GameObject[] _goArray)
	{
		if(_goArray.Length <= 0) return;

		for(int i = 0; i < _goArray.Length; i++)
		{
			// Each cloud gets one uniform scale in [2.7, 4.1] for x and y and an animator speed in
			// [0.75, 1.25]; only the first Animator in its children is changed.
			float randomScaleNumber = Random.Range(MIN_SCALE, MAX_SCALE);
			float randomSpeed = Random.Range(MIN_SPEED, MAX_SPEED);

			_goArray[i].transform.localScale = new Vector3(randomScaleNumber, randomScaleNumber, 1);
			_goArray[i].GetComponentInChildren<Animator>().speed = randomSpeed;
		}
	}

	// Check for hided cloud while loading game
	public void CheckHidingCloudOverLockWorld()
	{
		PlayerData playerData = PlayerData.instance;
		SwitchWorld switchWorld = SwitchWorld.instance;

		// Snow starts off and is turned back on only when Tundra is unlocked.
		snowParticle.SetActive(false);
		
		if(PlayerData.instance.GetWorldUnlock(UnlockAbleWorld.Desert))
		{
			switchWorld.isDesertUnlock = true;
		}

		if(PlayerData.instance.GetWorldUnlock(UnlockAbleWorld.Tundra))
		{
			snowParticle.SetActive(true);
			switchWorld.isTundraUnlock = true;
		}
	}

	// Animate while hide button on mapmenu pressed
	public void AnimateUnlockingCloud()
	{
		var playerData = PlayerData.instance;

		// Animate for Tundra world
		if(playerData.GetWorldUnlock(UnlockAbleWorld.Tundra))
		{
			CloudOpenAnimation(cloudLockTundra_Anim);
		}
		// Animate for only Desert world
		else if(playerData.GetWorldUnlock(UnlockAbleWorld.Desert))
		{
			CloudOpenAnimation(cloudLockDesert_Anim);
		}
	}

	public bool UnlockCloudAndGetBoolean()
	{
		bool unlockWithReachingStage = false;
		var playerData = PlayerData.instance;

		int lastReachStageIndex = playerData.GetLastReachStageIndex();

		// Both worlds can unlock in one call; the result is true only if this call unlocked at
		// least one, not if they were already unlocked.
		if(lastReachStageIndex >= GlobalData.WORLD_LENGTH[0] && !playerData.GetWorldUnlock(UnlockAbleWorld.Desert))
		{
			playerData.SetWorldUnlock(UnlockAbleWorld.Desert, true);
			unlockWithReachingStage = true;
		}

		if(lastReachStageIndex >= GlobalData.WORLD_LENGTH[1] + 10 && !playerData.GetWorldUnlock(UnlockAbleWorld.Tundra))
		{
			playerData.SetWorldUnlock(UnlockAbleWorld.Tundra, true);
			unlockWithReachingStage = true;
		}

		return unlockWithReachingStage;
	}

	public void UnlockCloudWithGem(UnlockAbleWorld _world)
	{
		Dictionary<string, object> worldDict = PlayerData.instance.GetWorldUnlockPref(_world, true);
                                      
		// The unlock flag and cloud animation are applied inside the callback given to the upload,
		// not before the upload is called.
		RestAPIController.instance.UploadDataWithUI(true, () => 
			
		{
			if(_world.Equals(UnlockAbleWorld.Desert))
			{
				CloudOpenAnimation(cloudLockDesert_Anim);
				PlayerData.instance.SetWorldUnlock(UnlockAbleWorld.Desert, true);
			}
			else if(_world.Equals(UnlockAbleWorld.Tundra))
			{
				CloudOpenAnimation(cloudLockTundra_Anim);
				PlayerData.instance.SetWorldUnlock(UnlockAbleWorld.Tundra, true);
			}
		}, worldDict);
	}

	void CloudOpenAnimation(GameObject _go)
	{
		// Active cloud
		_go.SetActive(true);

		Animator[] _animtor = _go.GetComponentsInChildren<Animator>();

		for(int i = 0; i < _animtor.Length; i++)
		{
			// Animators stay disabled while the cloud is shown, so nothing animates for the first
			// 1.5 s.
			_animtor[i].enabled = false;
		}

		// Open cloud
		TimerAlarm.LazyTimer(CLOUD_OPEN_DELAY, ()=>
			{
				for(int i = 0; i < _animtor.Length; i++)
				{
					_animtor[i].enabled = true;
					_animtor[i].Play(0);
				}
					
				// Wait for hide cloud
				TimerAlarm.LazyTimer(CLOUD_OPEN_DELAY, ()=>
					{
						// Hide cloud
						_go.SetActive(false); 
					}, false);

		}, false);
	}
}
