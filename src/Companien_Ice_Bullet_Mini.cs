/*
 * Short-lived ice shard that moves one way chosen by direction code 1 to 5 and destroys its
 * GameObject after 0.5 s. On touching a collider named enemy, it spawns IceFx and sends
 * SetAttackerElement and GetHit messages carrying the Water element and the Slow debuff.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Companien_Ice_Bullet_Mini : PoolObject {
	
	public int direction;
	public int attackPower;
	public GameObject IceFx;
	
	
	void Start () {
		
		StartCoroutine("Clock");
		
	}
	
	public override void Hide ()
	{
	}
	
	public override void Show ()
	{
	}
	
	/// <summary>
	/// Uses Destroy rather than a pool despawn, and Hide and Show do nothing here.
	/// </summary>
	IEnumerator Clock()
	{
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
	
	void Update () {
		
		// The pause flag stops only movement; the Clock timer does not read it.
		if(!GamePlayMapManager.GAME_PAUSED)
		{
			// Any direction outside 1 to 5 leaves the shard in place.
			switch(direction){
				
			case 1:
				// The target is one unit up and one right of the current position, so each case
				// sets a direction with speed argument 6.
				transform.MoveToward(transform.position + Vector3.up + Vector3.right, 6);
				break;
				
			case 2:
				transform.MoveToward(transform.position + Vector3.up + Vector3.left, 6);
				break;
				
			case 3:
				transform.MoveToward(transform.position + Vector3.down + Vector3.left, 6);
				break;
				
			case 4:
				transform.MoveToward(transform.position + Vector3.down + Vector3.right, 6);
				break;
				
			case 5:
				transform.MoveToward(transform.position + Vector3.up, 6);
				break;
				
			}
		}
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.name == "enemy")
		{
			Vector3 pos = transform.position;
			
			Instantiate(IceFx, pos , transform.rotation);
			
			other.SendMessage("SetAttackerElement",Element.Water, SendMessageOptions.DontRequireReceiver);
			
			other.SendMessage("GetHit", new DamageData(attackPower,Element.Water,Debuff.Slow), SendMessageOptions.DontRequireReceiver);
		
		}
		
	}
}
