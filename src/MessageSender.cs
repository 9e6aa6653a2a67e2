/*
 * Clicking this object's collider sends the named message to target, with no receiver required.
 */
using UnityEngine;

public class MessageSender : MonoBehaviour {
	
	public GameObject target;
	public string  message;
	
	void OnMouseDown () {
		target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
}
