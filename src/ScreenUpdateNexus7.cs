/*
 * Detects screens whose width-to-height ratio rounds to about 0.6 or 0.62. On such screens, after
 * delay seconds, it rescales and moves the GUI transforms in objects when id is 0. The latest
 * instance is exposed statically and cleared on destroy.
 */
using UnityEngine;
using System;

public class ScreenUpdateNexus7 : MonoBehaviour {

    private const float TOLERANCE = 0.05f;

    public static ScreenUpdateNexus7 instance;


    private float aspectRatio;
    public float delay;
    public bool isScreenRatio3x4;
    public int id;
    public Transform[] objects;

	void OnDestroy(){
		instance = null;
	}
	
    void Awake()
    {
        instance = this;

        // Get aspect ratio
        aspectRatio = ((float)Screen.width / (float)Screen.height);

        // Check if ratio is 3x4 for some GalaxyTab
        if(Math.Abs(Math.Round(aspectRatio * 100f) / 100f - 0.6f)
            < TOLERANCE || Math.Abs(Math.Round(aspectRatio * 100f) / 100f - 0.62f)
            < TOLERANCE)
        {
            // For example, 600 by 1000 rounds to 0.60; together the two windows accept rounded
            // ratios from 0.56 to 0.66.
            isScreenRatio3x4 = true;
        }
    }

	void Start () 
	{
	    if(isScreenRatio3x4 && id > -1)
		    Invoke("UpdateGuiElements", delay);
	}

    private void UpdateGuiElements()
    {
        if (id == 0)
        {
            // For id 0, objects must hold at least three entries.
            objects[0].localScale = new Vector3(0.9f, 0.9f, 0.9f);
            objects[0].localPosition = new Vector3(-0.4f, 28f, 0f);
            objects[1].localPosition = new Vector3(-0.4f, -21.6f, 0f);
            objects[2].localPosition = new Vector3(-0.4f, -21.6f, 0f);
        }
    }
}
