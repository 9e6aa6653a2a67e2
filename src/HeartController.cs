/*
 * Keeps the player's heart count in sync between a Heart object and the on-screen heart bar. Awake
 * publishes the single instance, but Init must run before any other member, because every method
 * goes through heartObject and only Init creates it. Init then starts the UpdateHearts coroutine.
 * Every refreshTime seconds it pulls the regeneration countdown and counts from heartObject and
 * pushes them to HeartBarContent. Scene loads set isInMenu and StartPlaying sets isPlaying, and
 * every bar update checks both. Adding or spending hearts re-runs the bonus check, so bonus hearts
 * follow each change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SceneLoader;
using System;


public class HeartController : GarnoviaMonoBehaviour
{
	private const string MENU_SCENE_NAME = "MapScene";
	
	#region singleton
	public static HeartController instance;
	#endregion
	
	/// <summary>
	/// Copied from heartObject on each coroutine tick that finds both the heart data and the heart
	/// bar; never written back to heartObject.
	/// </summary>
	public int hearts;
	
	public int bonusHearts;
	
	public int maxHeart;
	public int maxBonusHeart;
	
	public bool allowBonusHearth;
	
	private bool isInMenu;
	private bool isPlaying;
	

	/// <summary>
	/// Seconds until the next heart, as returned by the last UpdateHeart call; floored before it is
	/// shown.
	/// </summary>
	public float regenerateTime;
	
	public Heart heartObject;
	
	/// <summary>
	/// Delay between coroutine ticks, in seconds.
	/// </summary>
	public float refreshTime = 1f;
	#region initialize
	
	void Awake()
	{
		instance = this;
	}
	
	public void Init()
	{
		maxHeart = 5;
		maxBonusHeart = 99;
		
		// The limits, the bonus flag and the regeneration time are all assigned before
		// BonusChecking and RestoreHeart are called on the new object.
		heartObject = new Heart();
		heartObject.maxHeartAmount = maxHeart;
		heartObject.maxBonusHeartAmount = maxBonusHeart;
		heartObject.allowedBonusHeart = allowBonusHearth;
		
		heartObject.heartRegenerateTime = 1200;
		heartObject.BonusChecking();
		
		heartObject.RestoreHeart();
		
		
		// Started by name so that RefreshHeartTimeFromServer can stop it with
		// StopCoroutine("UpdateHearts").
		StartCoroutine("UpdateHearts");
	}
	#endregion
	
	public int GetHeart(Heart.HeartType _heartType)
	{
		return heartObject.GetHearth(_heartType);
	}
	
	public void CheckingBonusHeart()
	{
		heartObject.BonusChecking();
	}
	
	public bool AddHeart(int _amount)
	{
		bool isComplete = heartObject.AddHearth(_amount);
		heartObject.BonusChecking();
		return isComplete;
	}
	
	
	public bool SpendHeart(int _amount)
	{
		bool isComplete = heartObject.SpendHearth(_amount);
		heartObject.BonusChecking();
		return isComplete;
	}
	
	public bool CanSpendHeart(int _amount)
	{
		// Checks the SumHearts count rather than Hearts alone; nothing is spent here.
		return (heartObject.GetHearth(Heart.HeartType.SumHearts) >= _amount);
	}
	
	public Dictionary<string, object> GetHeartTimeDictionary()
	{
		Dictionary<string,object> returnData;
		// The single key "hearts.timestamp" carries heartObject's timestamp.
		returnData = new Dictionary<string,object>(){
				{"hearts.timestamp",heartObject.GetTimestamp()}
		};
		return returnData;
	}
	
	public void RecoverHeartByCompareServerTimestamp(int _timestamp)
	{
		heartObject.RestoreHeartByTimestamp(_timestamp);
	}
	#region check scene
	void OnLevelWasLoaded()
	{
		// Any scene other than MapScene clears isInMenu, which stops every heart bar update until
		// the menu scene loads again.
		if (AsyncSceneLoader.GetCurrentSceneName().Equals(MENU_SCENE_NAME))
		{
			isInMenu = true;
			heartObject.RestoreHeart();
			
			// If the bar cannot be shown yet, the NullReferenceException is logged as handled and
			// the same setup is registered to run after the next scene load, provided that scene
			// is still MapScene.
			try{
				HeartBarContent heartBar = HeartBarContent.Show();
				heartBar.SetHeart(heartObject.GetHearth(Heart.HeartType.SumHearts));
				// The countdown starts at 0:00; the next coroutine tick writes the real time.
				heartBar.SetTimeLabel(0, 0);
			} catch (System.NullReferenceException e)
			{
				CrittercismAndroid.LogHandledException(e);
				
				AsyncSceneLoader.instance.AddSceneLoadedEvent(
				 delegate(){
  					if (AsyncSceneLoader.GetCurrentSceneName().Equals(MENU_SCENE_NAME))
					{
						HeartBarContent heartBar = HeartBarContent.Show();
						heartBar.SetHeart(heartObject.GetHearth(Heart.HeartType.SumHearts));
						heartBar.SetTimeLabel(0, 0);
					}
					
				});
			}
			
		}
		else
		{
			isInMenu = false;
		}
	}
	#endregion
	
	public void StartPlaying(bool _isPlaying)
	{
		this.isPlaying = _isPlaying;
	}
	
	#region update heart
	/// <summary>
	/// Splits seconds into minutes and seconds and passes them to updateFunction, e.g. 1505 becomes
	/// 25 and 5. Minutes are capped at 99, and a negative input passes through unchanged with 0
	/// minutes.
	/// </summary>
	void InitTextTime(int seconds, Action<int, int> updateFunction)
	{
		int minute = 0;
		
		while(seconds >= 60)
		{
			seconds -= 60;
			minute ++;
		}
		
		if (minute > 99)
		{
			minute = 99;
		}
		
		updateFunction(minute, seconds);
	}
	
	public void RefreshHeartTimeFromServer(int timestamp)
	{
		// Restarting the loop makes its first tick run right after the restore instead of waiting
		// out the rest of the current refreshTime delay.
		StopCoroutine("UpdateHearts");
		heartObject.RestoreHeartByTimestamp(timestamp);
		StartCoroutine("UpdateHearts");
	}
	
	IEnumerator UpdateHearts()
	{
		while(true)
		{
			// Until both the heart data and the heart bar exist, a tick does nothing but the loop
			// keeps running.
			if (heartObject != null && HeartBarContent.instance != null)
			{
				bool isAddHeart = false;
				// UpdateHeart reports through isAddHeart whether a heart was added on this tick.
				regenerateTime = heartObject.UpdateHeart(out isAddHeart);
				
				this.hearts = heartObject.GetHearth(Heart.HeartType.Hearts);
				this.bonusHearts = heartObject.GetHearth(Heart.HeartType.BonusHearts);
				
				
				
				// The bar is updated only while regular hearts are at or below the maximum.
				if (heartObject.maxHeartAmount >= hearts)
				{
					if (isInMenu)
					{
						if (!isPlaying)
						{
							// set heart time
							if (hearts == heartObject.maxHeartAmount)
							{
								HeartBarContent.instance.SetTimeLabel(0, 0);
							}
							else
							{
								
								try{
									// An ArgumentException from the label update is logged as
									// handled, so the loop keeps running.
									InitTextTime(Mathf.FloorToInt(regenerateTime), HeartBarContent.instance.SetTimeLabel);
								}catch(ArgumentException exception)
								{
									CrittercismAndroid.LogHandledException(exception);
								}
								
								
							}
						}
					}
					
					if (isAddHeart && isInMenu)
					{	// refresh heart and hide time when heart is full
						if (!isPlaying)
						{
							HeartBarContent.instance.SetHeart(heartObject.GetHearth(Heart.HeartType.SumHearts));
						}
						
						if (hearts == heartObject.maxHeartAmount && !isPlaying)
						{
							HeartBarContent.instance.SetTimeLabel(0,0);
						}
					}
				}
			}
			
			
			yield return new WaitForSeconds(refreshTime);
		}
	}
	
	#endregion
	
	public void UpdateHeartBar()
	{
		// Same gate as the coroutine: only in the menu scene and only while not playing.
		if (isInMenu && !isPlaying)
		{
			HeartBarContent.instance.SetHeart(heartObject.GetHearth(Heart.HeartType.SumHearts));
		}
		
	}
	
	void OnApplicationPause(bool _pauseStatus) {
		
		// Saves only when the app is paused, not when it resumes.
		if (_pauseStatus)
		{// save data
			GarnoviaPrefs.Save();
		}
	}
	void OnApplicationQuit()
	{
		GarnoviaPrefs.Save();
	}
}
