/*
 * Stops the device screen from sleeping once Start runs, and never restores it.
 */
using UnityEngine;

public class Nut_ScreenNoSleep : MonoBehaviour
{
	void Start ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
}
