/*
 * Caps the application at 30 frames per second when this object starts.
 */
using UnityEngine;

public class FPSSetup : MonoBehaviour {

    void Start()
    {
        Application.targetFrameRate = 30;
    }
    void LateUpdate()
    {
    }
}
