/*
 * An entering enemy-named collider with an Enemy component resumes moving and becomes ready to
 * hit.
 */
using UnityEngine;

public class MinionActivator : MonoBehaviour {

	void OnTriggerEnter (Collider other) {
		if(other.name.Equals("enemy") || other.name.Equals("enemy(Clone)"))
		{
			Enemy enemy = other.GetComponent<Enemy>();
			if(enemy != null)
			{
				enemy.stopMoving = false;
				enemy.isReadyToHit = true;
			}
		}
	}
}
