/*
 * Holds four Transform references set in the inspector, with no behaviour.
 */
using UnityEngine;

public class FloorBase : MonoBehaviour {
	public Transform s1w0, s1w1, s2w0, s2w1;
}
