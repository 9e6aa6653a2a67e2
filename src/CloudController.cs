/*
 * Singleton that drives a cloud-cover transition: PlayAnimationCloudIn enables the cloud camera
 * and plays the in clip, PlayAnimationCloudOut plays the out clip, and TriggerEndCloudOut turns
 * the camera off again. The Trigger methods fire optional, null-checked callbacks around each
 * phase, and isShow stays true from cloud-in until cloud-out starts.
 */
using UnityEngine;
using System;

public class CloudController : MonoBehaviour
{


    public static CloudController instance;

    [HideInInspector]
    public bool isShow = false;

    public Animation cloudsAnimation;
    public Camera cloudCamera;

    public Action onStartCloudIn;
    public Action onEndCloudIn;

    public Action onStartCloudOut;
    public Action onEndCloudOut;


    void Awake()
    {
        instance = this;

        // Keeps the cloud camera's object alive across scene loads.
        DontDestroyOnLoad(cloudCamera.gameObject);
    }

    void Start()
    {
        isShow = false;
    }

    public void PlayAnimationCloudIn()
    {
        cloudCamera.enabled = true;
        isShow = true;
        cloudsAnimation.Play("Clouds_In");
    }

    public void PlayAnimationCloudOut()
    {
        isShow = false;
        cloudsAnimation.Play("Clouds_Out");
    }

    public void TriggerStarCloudIn()
    {
        if (onStartCloudIn != null)
        {
            onStartCloudIn();
        }
    }

    public void TriggerEndCloudIn()
    {
        if (onEndCloudIn != null)
        {
            onEndCloudIn();
        }
    }

    public void TriggerStarCloudOut()
    {
        if (onStartCloudOut != null)
        {
            onStartCloudOut();
        }
    }

    public void TriggerEndCloudOut()
    {
        cloudCamera.enabled = false;

        if (onEndCloudOut != null)
        {
            onEndCloudOut();
        }
    }

    public void OnSwitchZone()
    {
        // Waits one second before telling the map manager to switch zone.
        TimerAlarm.LazyTimer(1f, () =>
        {
            GamePlayMapManager.instance.OnSwitchZone();
        }, false);
    }
}
