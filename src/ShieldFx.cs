/*
 * Any collider named enemy or obstacle that touches the shield is sent Disable and counts as a
 * shield hit.
 */
using UnityEngine;

public class ShieldFx : MonoBehaviour {


	void OnTriggerEnter(Collider other)
	{
		if(other.name == "enemy") 
		{
			other.SendMessage("Disable", SendMessageOptions.DontRequireReceiver);
			PowerUpManager.instance.GetShieldHit();
		}
		else if(other.name == "obstacle")
		{
			other.SendMessage("Disable", SendMessageOptions.DontRequireReceiver);
			PowerUpManager.instance.GetShieldHit();
		}
	}

}
