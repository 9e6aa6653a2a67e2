/*
 * Each frame, copies the target's x position while keeping this object's y and z.
 */
using UnityEngine;

public class LerpTo : MonoBehaviour {

	public Transform target;
	
	void Start () {
	
	}
	
	void Update () {
		if (target)
		{
			this.transform.position = new Vector3(target.position.x, this.transform.position.y, this.transform.position.z);
		}
	}
}
