/*
 * Trigger that stops a live, active enemy moving up with negative speed and returns it to the
 * pool; outside fever, boost and combo immunity it also disables the enemy and breaks the combo.
 */
using UnityEngine;

public class BackwardsMinionDespawn : MonoBehaviour {
	public BackwardsMinionDespawn () {
		
	}
	
	void OnTriggerEnter(Collider _object) {
		if(_object.tag == "ADJUST_LAYER") {
			Enemy enemy = _object.GetComponent<Enemy>();
			if(enemy == null) {
				return;
			}
			if(enemy.moveSpeed < 0 && enemy.isActive && enemy.isMovingUp && enemy.hp > 0 && enemy.isReadyToHit) {
				if (_object.GetComponent<Animator>()) {
					_object.GetComponent<Animator>().enabled = false;
				}
				
				if(PowerUpManager.instance.isFeverMode == false && 
				   GamePlayMapManager.IS_IN_BOOST_MODE == false && 
				   PowerUpManager.instance.isComboImmunity == false) 
				{
					enemy.collider.enabled = false;
					enemy.isMovingUp = false;
					
					ComboFx.instance.ResetCombo();
					// Breaking the combo also clears the player's star reward for enemies.
					GamePlayPlayerData.instance.addStarForEnemies = false;
				}
				enemy.moveSpeed = 0;

				PoolManager.GetInstance().DespawnObject(_object.GetComponent<PoolObject>());
			}
		}
	}
}
