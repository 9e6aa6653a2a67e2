/*
 * Pooled effect that shows itself whenever enabled and starts a CheckIfAlive timer that despawns
 * it after DespawnDelay seconds. Hide stops the timer, hides the optional sprite, and deactivates
 * the GameObject only when OnlyDeactivate is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FxBullet : PoolObject {
	
	public bool OnlyDeactivate;
	public float timeToDestroy;
	public SpriteRenderer particleSprite;
	public float DespawnDelay = 5;
	
	void OnEnable()
	{
		Show();	
	}
	
	IEnumerator CheckIfAlive()
	{
		// IsSpawned is checked once when the timer starts; if false the coroutine ends without
		// despawning.
		if(IsSpawned)
		{
			yield return new WaitForSeconds(DespawnDelay);
			PoolManager.DespawnObject(this);
		}
	}
	
	public override void Hide() {
		
		StopCoroutine("CheckIfAlive");
		
		if(particleSprite != null)
		{
			particleSprite.enabled = false;
		}
		
		if(OnlyDeactivate)
		{
			gameObject.SetActive(false);
		}
		
		enabled = false;

	}
	
	public override void Show() {
		
		if(particleSprite != null)
		{
		
			particleSprite.enabled = true;
		
		}
		
		gameObject.SetActive(true);
		
		// Stopping first keeps repeated Show calls from running two timers at once.
		StopCoroutine("CheckIfAlive");
		StartCoroutine ("CheckIfAlive");
		
		enabled = true;
	}
}
