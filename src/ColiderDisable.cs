/*
 * Exposes a method that switches off the inherited collider.
 */
using UnityEngine;

public class ColiderDisable : GarnoviaMonoBehaviour {

	void Disable()
	{
		collider.enabled = false;
	}

	void OnTriggerEnter(Collider other)
    {
		if(other.name.Equals("Enable"))
		{
		}
	}
}
