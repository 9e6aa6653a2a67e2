/*
 * Sends the stored method name as a message to target, tolerating a missing receiver.
 */
using UnityEngine;

public class AnimationEvent : MonoBehaviour {

    public GameObject target;
    public string method;


    public void RunEvent()
    {
        target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
    }
}
