/*
 * Lightning companion that replaces the bullet loop. Each pass gathers colliders within RADIUS,
 * keeps enemy and boss colliders inside a screen window, and fires up to numberOfBeams CBLightning
 * beams at distinct random targets. After a volley that found targets it waits attackSpeed
 * seconds; otherwise it polls again at the end of the frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class COLightning : Companion 
{
	const float RADIUS = 4.4f;
	public PoolObject lightningEffect;
	BossController _bossController;
	readonly List<Transform> _targetTransform = new List<Transform>();
	
	[HideInInspector]
	public int numberOfBeams = 1;
	
	#region Init and Shoot Methods
	
	public override IEnumerator Shoot()
	{
		while(true) 
		{
			if(_bossController == null)
			{
				_bossController = BossController.GetInstance();
			}
			
			Collider[] enemies = Physics.OverlapSphere(transform.position, RADIUS);
			
			if(enemies.Length == 0) 
			{
				yield return new WaitForEndOfFrame();
				continue;
			}
			
			if(numberOfBeams < 1) 
			{
				yield return new WaitForEndOfFrame();
				continue;
			}
			
			_targetTransform.Clear();		
			for( int i = 0; i < enemies.Length; i++ ) 
			{
				
				if(!enemies[i].enabled) continue;

				float y_pos = enemies[i].transform.position.y;
				
				if(enemies[i].name == "enemy" 
				   || enemies[i].tag == "BossBullet" 
				   || enemies[i].name == "enemy(Clone)"
				   || enemies[i].name == "BossAirCollider"
				   || enemies[i].name == "BossGroundCollider"
				   )
				{
					// The window runs from 2 units below this companion to 9 above the player,
					// with x between -2.5 and 2.5. Example: companion at y 0 and enemy at y -1.5
					// give -1.5 + 2 = 0.5 > 0, so the enemy is kept.
					if(y_pos + 2  > transform.position.y)
					{
						if(y_pos < PlayerController.instance.transform.position.y + 9)
						{
							if(enemies[i].transform.position.x > -2.5f && enemies[i].transform.position.x < 2.5f)
							{
								// Meteror-tagged colliders are dropped only after they pass the
								// name and tag filter above.
								if(enemies[i].tag == "Meteror")
								{
									continue;
								}
								
								_targetTransform.Add(enemies[i].transform);
							}
						}
					}
				}
			}
			
			int targetCount = _targetTransform.Count;
			
			for(int i = 0; i < numberOfBeams; i++) 
			{
				if(_targetTransform.Count.Equals(0))
				{
					break;
				}
				
				// The chosen target is removed after firing, so no target gets two beams in one
				// volley; 3 beams and 2 targets give 2 beams.
				int targetIndex = Random.Range(0,_targetTransform.Count);
				
				MasterAudio.PlaySound("Lightning"); 
				GameObject tmp = poolManager.SpawnObject(lightningEffect, transform.position, transform.rotation);
				
				CBLightning tmpLine = tmp.GetComponent<CBLightning>();
				
				// Damage here is the aura-scaled float, not rounded.
				tmpLine.Init(transform, _targetTransform[targetIndex].transform, (!_shamanAura) ?  attackPower : attackPower * _shamanAura.GetSumAttackAmplifier());
				
				_targetTransform.RemoveAt(targetIndex);
				
			}
			
			// targetCount is taken before removals, so the attackSpeed wait follows any volley
			// that found targets.
			if(targetCount > 0) yield return new WaitForSeconds(attackSpeed);
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	
	#endregion
}
