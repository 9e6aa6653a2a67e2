/*
 * Runs the in-run charm power-ups (Earth shield, Fire, Air boost), the "divine harmony" team clone
 * and fever mode. Each power-up switches its effect objects, the charm HUD icon and shared
 * GlobalData speed multipliers, and timed coroutines or distance checks switch them off again.
 * Boost and fever both use the static GamePlayMapManager.IS_IN_BOOST_MODE flag: while it is set,
 * TurnOnBoost and TurnOnFeverMode do nothing, shield hits are ignored and Rama_Base stops
 * shooting. Clones live in clonedObjects, follow their originals in LateUpdate and are destroyed
 * seven seconds after CloneTeam.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PowerUpManager : MonoBehaviour
{
	private const string PARAM_EARTH_CHARM_SFX = "SFX-Earth Shield FX";
	private const string PARAM_FIRE_CHARM_SFX = "SFX-Fire Charm Loop FX";
	private const string PARAM_AIR_CHARM_ACTIVE_SFX = "SFX-Air Charm Active FX";
	private const string PARAM_AIR_CHARM_DEACTIVE_SFX = "SFX-Air Charm Deactive Explode FX";

	public bool has_earth, has_fire, has_wind, has_water;
	public GameObject btn_boost, btn_fireCharm, btn_shieldCharm;
	public Transform[] companiensSlots;
	public GameObject rama_object;
	public Transform speedLineFx;
	public GameObject boostFx;
	public GameObject feverFx;
	
	public static PowerUpManager instance;
	
	public bool haveShield;
	public bool haveFire;
	 
	public GameObject shieldFx;
	public int shieldPower = 1;

	Nut_BoostIcon charmIcon;
	bool unActiveDeactivateCharm = true;

	/// <summary>
	/// The first instance becomes the singleton and later ones leave it as is; the charm icon is
	/// cached here, so Nut_BoostIcon.instnace must already exist when this component wakes.
	/// </summary>
	void Awake()
	{

		if (instance == null)
			instance = this;

		// These statics outlive scene loads, so each new run sets them back here.
		ALLOW_TO_CLONE = true;

		isCloned = false;
		btn_boost.SetActive(false);
		// Fixed room for clone entries: one per companion found under companiensSlots plus one for
		// the Rama clone.
		clonedObjects = new ClonedObject[11];

		charmIcon = Nut_BoostIcon.instnace;
	}
	GamePlayMapManager _gamePlayMapManager;

	void Start()
	{
		_gamePlayMapManager = GamePlayMapManager.instance;

		CalculateFeverLength();
	}

	public void ShowButtons()
	{
		if (has_earth)
		{
			btn_shieldCharm.SetActive(true);
		}

		if (has_fire)
		{
			btn_fireCharm.SetActive(true);
		}
	}

	public void SetActivateCharmButton(bool _setActive)
	{
		if (unActiveDeactivateCharm)
		{
			return;
		}

		if (_setActive)
		{
			bool hasEarth = InventoryData.SpendCharm(InventoryData.CharmType.Earth);
			bool hasFire = InventoryData.SpendCharm(InventoryData.CharmType.Fire);

			if (hasEarth)
			{
				btn_shieldCharm.SetActive(true);
			}

			if (hasFire)
			{
				btn_fireCharm.SetActive(true);
			}
		}
		else
		{
			btn_fireCharm.SetActive(false);
			btn_shieldCharm.SetActive(false);
		}
	}

	/// <summary>
	/// While boost or fever is on, hits leave the shield alone; otherwise shieldPower starts at 1,
	/// so the first hit removes the shield.
	/// </summary>
	public void GetShieldHit()
	{
		if (!GamePlayMapManager.IS_IN_BOOST_MODE)
		{
			shieldPower--;

			if (shieldPower == 0)
			{
				TurnOffEarth();
			}
		}
	}

	public void TurnOnEarth()
	{
		MasterAudio.PlaySound(PARAM_EARTH_CHARM_SFX);

		if (SettingPopup.isVibrationEnable)
		{
			Handheld.Vibrate();
		}

		if (GamePlayMapManager.GAME_PAUSED)
		{
			return;
		}

		// One Earth charm is taken from inventory before any state changes; with none left, the
		// method returns without changing the shield.
		bool hasCharm = InventoryData.SpendCharm(InventoryData.CharmType.Earth);
		if (!hasCharm) return;

		has_earth = false;
		haveShield = true;
		shieldPower = 1;

		Flurry.FlurryController.instance.LogEvent("RUN_CLICK_SHIELDCHARM");

		shieldFx.SetActive(true);
		charmIcon.SetCharmIconActive(true, CharmType.Earth);

		btn_shieldCharm.SetActive(false);
	}

	public void TurnOffEarth()
	{
		// The guard makes repeat calls harmless, so a hit and a manual turn-off cannot run the
		// icon hide twice.
		if (!haveShield)
			return;

		haveShield = false;

		if (SettingPopup.isVibrationEnable)
		{
			Handheld.Vibrate();
		}

		// The shield effect is hidden only when the icon's hide callback runs, not at once.
		charmIcon.SetCharmIconActive(false, CharmType.Earth, () =>
		{
			shieldFx.SetActive(false);
		});
	}


	public void TurnOnFireCharm()
	{
		if (GamePlayMapManager.GAME_PAUSED)
		{
			return;
		}

		bool hasCharm = InventoryData.SpendCharm(InventoryData.CharmType.Fire);
		if (!hasCharm) return;
		// The loop sound starts only with the charm, since only TurnOffFireCharmDelay stops it.
		MasterAudio.PlaySound(PARAM_FIRE_CHARM_SFX);
		if (SettingPopup.isVibrationEnable)
		{
			Handheld.Vibrate();
		}

		Flurry.FlurryController.instance.LogEvent("RUN_CLICK_FIRECHARM");
		// Five vibrations, one second apart, matching the five-second charm length in
		// TurnOffFireCharmDelay.
		StartCoroutine(CallShake(5, 1f));


		has_fire = false;
		haveFire = true;
		_fireCharm.SetActive(true);
		charmIcon.SetCharmIconActive(true, CharmType.Fire);

		btn_fireCharm.SetActive(false);

		// Started by name, the coroutine can be stopped with
		// StopCoroutine("TurnOffFireCharmDelay").
		StartCoroutine("TurnOffFireCharmDelay");
	}


	public void TurnOffFireCharm()
	{
	 	if (!haveFire)
			return;

		haveFire = false;

		charmIcon.SetCharmIconActive(false, CharmType.Fire, () =>
		{
			_fireCharm.SetActive(false);
		});	 
	}

	IEnumerator TurnOffFireCharmDelay()
	{
		yield return new WaitForSeconds(5);

		MasterAudio.StopAllOfSound(PARAM_FIRE_CHARM_SFX);
		TurnOffFireCharm();

	}



	IEnumerator CallShake(int round, float time)
	{
		for (int i = 0; i < round; i++)
		{
			yield return new WaitForSeconds(time);
			if (SettingPopup.isVibrationEnable)
			{
				Handheld.Vibrate();
			}

		}
	}


	public void TurnOnBoost()
	{
		if (!GamePlayMapManager.IS_IN_BOOST_MODE)
		{

			TimerAlarm.LazyTimer(1f, () => { MasterAudio.PlaySound(PARAM_AIR_CHARM_ACTIVE_SFX); });

			bool hasCharm = InventoryData.SpendCharm(InventoryData.CharmType.Air);
			if (!hasCharm) return;

			has_wind = false;

			boostFx.SetActive(true);
			charmIcon.SetCharmIconActive(true, CharmType.Wind);

			// Setting the shared flag blocks a second boost and fever, and stops Rama_Base from
			// shooting until BoostOffLerp clears it.
			GamePlayMapManager.IS_IN_BOOST_MODE = true;
			GamePlayEventsUI.instance.HideMeteorIcon();

			StartCoroutine("TurnOffBoostDelay");

			btn_boost.SetActive(false);

			// The boost values stay in place until BoostOffLerp eases them back to 1.28 and 4.5.
			GlobalData.BOOST_BULLETS_SPEED_MULTIPLER = 2.3f;
			GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER = 18f;
		}
	}

	/// <summary>
	/// Polls once a second and ends the boost once the player is past 70% of the current zone,
	/// outside boss rounds. Distances are sampled before the wait, so each check uses values up to
	/// one second old.
	/// </summary>
	IEnumerator TurnOffBoostDelay()
	{
		float currentDis = 0, zoneTotalDis = 0;
		while (true)
		{
			currentDis = _gamePlayMapManager.currentDistance;
			zoneTotalDis = _gamePlayMapManager.CurrentWorld.length[_gamePlayMapManager.CurrentZone];
			yield return new WaitForSeconds(1f);
			// Example: zone length 200 and distance 150 give 75, which is over 70, so the boost
			// winds down; at 140 it is exactly 70 and keeps going.
			if (_gamePlayMapManager.CurrentZone >= 0 && !GamePlayMapManager.isBossRound && currentDis * 100 / zoneTotalDis > 70)
			{
				StartCoroutine("BoostOffLerp");

				TimerAlarm.LazyTimer(0.3f, () => {
					charmIcon.SetCharmIconActive(false, CharmType.Wind, () => {
						boostFx.GetComponentInChildren<BoostFx>().DisableCollider();

						boostFx.GetComponentInChildren<BoostFx>().DestroyEnemyUponBoostEnd(() => {
							boostFx.SetActive(false);
						});
					});
				});

				break;
			}

		}
	}

	/// <summary>
	/// Clears the boost flag at the start, so other systems treat the boost as over while the
	/// speeds are still easing down.
	/// </summary>
	IEnumerator BoostOffLerp()
	{
		GamePlayMapManager.IS_IN_BOOST_MODE = false;
		MasterAudio.PlaySound(PARAM_AIR_CHARM_DEACTIVE_SFX);

		float startTime = Time.time;
		while (Time.time < startTime + 2f)
		{
			// Each frame lerps from the current value with t = elapsed/3, so the values approach
			// their targets gradually; after two seconds t is only about 0.67, which is why the
			// values are set exactly afterwards.
			GlobalData.BOOST_BULLETS_SPEED_MULTIPLER = Mathf.Lerp(GlobalData.BOOST_BULLETS_SPEED_MULTIPLER, 1.28f, (Time.time - startTime) / 3f);
			GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER = Mathf.Lerp(GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER, 4.5f, (Time.time - startTime) / 3f);
			yield return null;
		}
		GlobalData.BOOST_BULLETS_SPEED_MULTIPLER = 1.28f;
		GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER = 4.5f;


	}

	public struct ClonedObject
	{
		public GameObject clonedObject;
		public GameObject target;
	}
	ClonedObject[] clonedObjects;

	public static bool isCloned;
	public static bool ALLOW_TO_CLONE = true;
	public GameObject _fireCharm;

	public Transform pivot;
	public SpriteRenderer btn_clone;


	#region DIVINE HARMONY
	/// <summary>
	/// Clones whose target has been destroyed are destroyed too; the rest glide toward their target
	/// each frame.
	/// </summary>
	void LateUpdate()
	{
		if (isCloned)
		{
			foreach (ClonedObject _clonedObject in clonedObjects)
			{
				if (_clonedObject.target == null && _clonedObject.clonedObject != null)
				{
					Destroy(_clonedObject.clonedObject);
				}
				else if (_clonedObject.clonedObject != null)
				{
					// The clone sits 1.5 units along x from its target, on the side given by
					// CLONE_DIRECTION, and closes 5 × smoothDeltaTime of the gap per frame.
					_clonedObject.clonedObject.transform.position = Vector3.Lerp(_clonedObject.clonedObject.transform.position,
						_clonedObject.target.transform.position + new Vector3(1.5f * GlobalData.CLONE_DIRECTION, 0, 0), 5.0f * Time.smoothDeltaTime);
				}
			}
		}
	}

	/// <summary>
	/// The clone button is hidden for the seven seconds the clones last and shown again after they
	/// are removed.
	/// </summary>
	public IEnumerator DestroyClonedTeamDelayed()
	{
		btn_clone.enabled = false;
		yield return new WaitForSeconds(7f);

		DestroyClonedTeam();

		btn_clone.enabled = true;
	}

	public void DestroyClonedTeam()
	{
		isCloned = false;

		foreach (ClonedObject _clonedObject in clonedObjects)
		{
			if (_clonedObject.clonedObject)
				Destroy(_clonedObject.clonedObject);
		}
	}

	/// <summary>
	/// Slows time through PlayAnimation (to 0.5 unless boost is on), clears any earlier clones and
	/// copies every companion and the Rama object as faded followers.
	/// </summary>
	public void CloneTeam()
	{
		EQEQAnimationManager.instance.PlayAnimation("test");

		// Clearing first lets the slot count restart at 0 without leaving older clones in the
		// scene.
		DestroyClonedTeam();

		int count = 0;

		foreach (Transform slotTransform in companiensSlots)
		{
			foreach (CompanienController charater in slotTransform.GetComponentsInChildren<CompanienController>())
			{


				GameObject cachedGameOBject = GameObject.Instantiate(charater.gameObject, charater.transform.position, charater.transform.rotation) as GameObject;
				cachedGameOBject.transform.parent = pivot;


				clonedObjects[count].clonedObject = cachedGameOBject.gameObject;
				// The clone follows the companion's followingTarget, not the companion itself.
				clonedObjects[count].target = charater.followingTarget.gameObject;

				cachedGameOBject.SendMessage("StartInvoke", SendMessageOptions.DontRequireReceiver);

				Companion companion = charater.GetComponent<Companion>();
				if (companion != null)
				{
					Companion companionClone = cachedGameOBject.GetComponent<Companion>();

					companionClone.Init(GameStats.GetWarriorData(companionClone.warriorType, charater.level));

				}

				// Removing the controller leaves the clone to be moved only by LateUpdate.
				Destroy(cachedGameOBject.GetComponent<CompanienController>());

				count++;

				// 0.4 alpha marks the copy as a clone.
				cachedGameOBject.transform.GetComponentInChildren<SpriteRenderer>().material.color = new Color(1, 1, 1, 0.4f);
			}
		}


		// The Rama clone always takes the slot after the last companion and is activated, switched
		// to faded shaders and given its own shooting loop through Rama_Base.Init.
		GameObject cachedGameOBjectTemp = GameObject.Instantiate(rama_object.gameObject, rama_object.transform.position, rama_object.transform.rotation) as GameObject;
		cachedGameOBjectTemp.transform.parent = pivot;

		clonedObjects[count].clonedObject = cachedGameOBjectTemp.gameObject;
		clonedObjects[count].target = rama_object.gameObject;

		cachedGameOBjectTemp.gameObject.SetActive(true);

		cachedGameOBjectTemp.GetComponentInChildren<ShaderSwither>().ChangeShader(cachedGameOBjectTemp);

		count++;

		Rama_Base rama = cachedGameOBjectTemp.GetComponent<Rama_Base>();
		if (rama != null)
			rama.Init();

		if (count != 0)
		{
			// Stopping by name before restarting means a new clone resets the seven-second timer
			// and no earlier timer runs alongside it.
			StopCoroutine("DestroyClonedTeamDelayed");
			StartCoroutine("DestroyClonedTeamDelayed");
			isCloned = true;
		}
	}
	#endregion

	#region FEVER MODE
	public int feverModeCounter;
	float initialFeverDistance;
	public float currentFeverLength;
	public bool isFeverMode;
	public bool isIgnoreFeverMode;
	float feverDistanceElapsed;

	/// <summary>
	/// Example: a world whose fever data has 5 length segments gives a fever length of 60 distance
	/// units.
	/// </summary>
	public void CalculateFeverLength()
	{
		currentFeverLength = PowerUpData.GetFeverModeData(PlayerData.GetCurrentWorld()).lengthSegments * 12;
	}

	public void IncreaseFeverCounter()
	{
		feverModeCounter++;
		// Example: 3 items collected of 10 required gives a gauge value of 0.3; at 10 of 10 fever
		// mode is flagged.
		float sliderValue = (float) feverModeCounter / (float) PowerUpData.GetFeverModeData(PlayerData.GetCurrentWorld()).requiredItems;

		if (feverModeCounter >= PowerUpData.GetFeverModeData(PlayerData.GetCurrentWorld()).requiredItems)
		{
			isFeverMode = true;
		}

		FeverModeSlider.instance.UpdateSliderShadow(sliderValue); 

		StopCoroutine("UpdateFeverValue");
		// Restarting the fill means only the latest target is animated toward.
		StartCoroutine("UpdateFeverValue", sliderValue);
	}

	public IEnumerator UpdateFeverValue(float _slidervalue)
	{
		FeverModeSlider.instance.ShowGauge(true);

		// The gap is filled in ten equal per-frame steps; from 0.2 to 0.3 each step is 0.01.
		float step = (_slidervalue - FeverModeSlider.instance.sprite.fillAmount) / 10;

		while (FeverModeSlider.instance.sprite.fillAmount < _slidervalue)
		{
			FeverModeSlider.instance.UpdateSliderValue(FeverModeSlider.instance.sprite.fillAmount += step);
			yield return null;
		}

		if (isFeverMode)
		{
			// The gauge is left full and the counter cleared, and the fever coroutine takes over
			// the gauge as a countdown.
			StartCoroutine("TurnOnFeverMode");
			feverModeCounter = 0;
			FeverModeSlider.instance.UpdateSliderValue(1);
		}
		else
		{
			FeverModeSlider.instance.ShowGauge(false);
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Does nothing while boost is already on. Otherwise it shows fever effects, sets the shared
	/// boost flag, ramps the speeds for half a second and then starts the distance-based countdown.
	/// </summary>
	public IEnumerator TurnOnFeverMode()
	{
		if (!GamePlayMapManager.IS_IN_BOOST_MODE)
		{
			float startTime = Time.time;

			MasterAudio.PlaySound(PARAM_AIR_CHARM_ACTIVE_SFX);

			charmIcon.SetCharmIconActive(true, CharmType.Mable);

			feverFx.SetActive(true);
			speedLineFx.gameObject.SetActive(true);

			GamePlayEventsUI.instance.HideMeteorIcon();

			GamePlayMapManager.IS_IN_BOOST_MODE = true;
			FireballManager.instance.DisableFireball();
			isFeverMode = true;

			// With t = elapsed/5 over half a second, t never passes 0.1, so this only nudges the
			// values before they are set just after.
			while (Time.time < startTime + 0.5f)
			{
				GlobalData.BOOST_BULLETS_SPEED_MULTIPLER = Mathf.Lerp(GlobalData.BOOST_BULLETS_SPEED_MULTIPLER, 2.3f, (Time.time - startTime) / 5f);
				GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER = Mathf.Lerp(GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER, 30f, (Time.time - startTime) / 5f);
				yield return null;
			}

			// Afterwards bullets go back to 1.28 while forward speed stays at 30 for the length of
			// the fever.
			GlobalData.BOOST_BULLETS_SPEED_MULTIPLER = 1.28f;
			GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER = 30f;

			// Fever length is counted from this distance, after the ramp ends.
			initialFeverDistance = _gamePlayMapManager.currentDistance;

			StartCoroutine("TurnOffFeverDelay");
		}
	}

	IEnumerator TurnOffFeverDelay()
	{
		FeverModeSlider.instance.UpdateSliderShadow(0);

		float sliderValue = 1;

		FeverModeSlider.instance.ShowGauge(true); 

		while (true)
		{
			feverDistanceElapsed = _gamePlayMapManager.currentDistance - initialFeverDistance;

			yield return new WaitForSeconds(0.05f);

			// Example: 30 units travelled of a 60-unit fever gives 0.5, so the gauge shows half
			// remaining.
			sliderValue = feverDistanceElapsed / currentFeverLength;

			FeverModeSlider.instance.UpdateSliderValue(1 - sliderValue);

			if (feverDistanceElapsed >= currentFeverLength)
			{
				FeverModeSlider.instance.UpdateSliderValue(0);
				DisableFeverModeInit();
				break;
			}

		}

		FeverModeSlider.instance.ShowGauge(false); 
	}

	/// <summary>
	/// Shuts down the gauge and both fever coroutines at once. The effects wind down only when
	/// boost and fever are both still on: speeds ease back, enemies are cleared after 0.3 s, then
	/// the icon, effect and fever flag go off.
	/// </summary>
	public void DisableFeverModeInit()
	{
		speedLineFx.gameObject.SetActive(false);
		StopCoroutine("TurnOffFeverDelay");
		FeverModeSlider.instance.Reset();
		StopCoroutine("UpdateFeverValue");

		if (GamePlayMapManager.IS_IN_BOOST_MODE && isFeverMode)
		{
			StartCoroutine("FeverOffLerp");
			feverFx.GetComponentInChildren<BoostFx>().DisableCollider();

			TimerAlarm.LazyTimer(0.3f, () =>
			{
				feverFx.GetComponentInChildren<BoostFx>().DestroyEnemyUponBoostEnd(() =>
				{
					charmIcon.SetCharmIconActive(false, CharmType.Mable, delegate ()
					{
						feverFx.SetActive(false);
						isFeverMode = false;
						// Gives 1.3 seconds of combo immunity once fever fully ends.
						isComboImmunity = true;
						Invoke("ResetComboImmunity", 1.3f); 
					});
				});
			}); 
		}
	}

	public bool isComboImmunity;

	void ResetComboImmunity()
	{
		isComboImmunity = false;
	}

	IEnumerator FeverOffLerp()
	{
		GamePlayMapManager.IS_IN_BOOST_MODE = false;
		MasterAudio.PlaySound(PARAM_AIR_CHARM_DEACTIVE_SFX);

		float startTime = Time.time;

		while (Time.time < startTime + 2f)
		{
			GlobalData.BOOST_BULLETS_SPEED_MULTIPLER = Mathf.Lerp(GlobalData.BOOST_BULLETS_SPEED_MULTIPLER, 1.28f, (Time.time - startTime) / 3f);
			GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER = Mathf.Lerp(GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER, 4.5f, (Time.time - startTime) / 3f);
			yield return null;
		}
		GlobalData.BOOST_BULLETS_SPEED_MULTIPLER = 1.28f;
		GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER = 4.5f;



	}
	#endregion
}
