/*
 * Detects at startup whether the screen's width-to-height ratio is close to a portrait 3:4. Only
 * in that case, after an inspector-set delay, it moves, rescales, resizes or hides a fixed set of
 * NGUI objects for the layout chosen by id. Awake computes the ratio and the flag, Start schedules
 * the adjustment by method name, and UpdateGuiElements writes hard-coded values into entries of
 * the objects array. The static instance points at the most recently awakened component and is
 * cleared when any instance is destroyed.
 */
using System;
using UnityEngine;

/// <summary>
/// screen ratio update for nexus
/// </summary>
public class ScreenRatioUpdateforNexus : MonoBehaviour
{
    /// <summary>
    /// Allowed distance between the rounded ratio and either target value. With targets 0.75 and
    /// 0.79, rounded ratios from just above 0.70 to just below 0.84 pass.
    /// </summary>
    private const float TOLERANCE = 0.05f;

    #region member variable
    /// <summary>
    /// Set in Awake and nulled in OnDestroy. With several instances in a scene it refers to the
    /// last one awakened, and it becomes null as soon as any of them is destroyed.
    /// </summary>
    public static ScreenRatioUpdateforNexus instance;

    public float aspectRatio;
    /// <summary>
    /// True only when Awake's ratio test passes. Landscape ratios such as 4:3 (1.33) never pass
    /// because the ratio is width over height.
    /// </summary>
    public bool isScreenRatio3x4;

    /// <summary>
    /// id screen | 0: splash scene | 1 : startup scene | 2: exit game popup | 3: kick from server popup |
    ///             4: top menu | 5 : green button in game | 6 : help | 7 : starline | 10: start animation scene |
    ///             11 : score board | 12 : close window popup | 13 : load scene animation | 14 : yellow label
    /// </summary>
    public int id;
    /// <summary>
    /// Seconds that Start waits, through Invoke, before UpdateGuiElements runs.
    /// </summary>
    public float delay;
    /// <summary>
    /// Which index means which object depends on id. Each branch reads fixed indexes, so the array
    /// must be at least as long as the highest index used for that id, for example 9 entries for id
    /// 4 and 8 for id 7.
    /// </summary>
    public Transform[] objects;

    #endregion


    #region Monobehavior functions

    private void OnDestroy()
    {
        instance = null;
    }

    void Awake()
    {
        instance = this;
        // Casting both sides to float avoids integer division, which would give 0 for any portrait
        // screen; 1536 x 2048 gives 0.75.
        aspectRatio = (float)Screen.width / (float)Screen.height;
        // Rounds to two decimals before comparing. For 1080 x 1920 the ratio rounds to 0.56, which
        // is 0.19 from 0.75 and 0.23 from 0.79, so the flag stays false.
        if (Math.Abs(Math.Round(aspectRatio * 100) / 100 - 0.75d) < TOLERANCE || Math.Abs(Math.Round(aspectRatio * 100) / 100 - 0.79f) < TOLERANCE)
        {
            isScreenRatio3x4 = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Components with a negative id never adjust. Ids without a branch below, such as 8 or 9,
        // are scheduled but change nothing.
        if (isScreenRatio3x4 && id > -1)
        {
            // Invoke looks the method up by its name string, so renaming UpdateGuiElements without
            // changing this string stops the adjustment without any compile error.
            Invoke("UpdateGuiElements", delay);

        }
    }
    #endregion

    #region Functions
    /// <summary>
    /// The id checks are separate ifs, but id holds one value, so only one branch runs. All values
    /// written are absolute, so a second run gives the same result as the first.
    /// </summary>
    void UpdateGuiElements()
    {
        if (id == 0) // splash scene
        {
            objects[0].localScale = objects[0].localScale * 0.8f;
            objects[1].localPosition = new Vector3(0, -125, 0);
            objects[2].localPosition = new Vector3(0, -219, 0);
        }
        if (id == 1) // startup scene
        {
            // Stretches this component's own transform horizontally by 4 percent, in addition to
            // the object edits below.
            transform.localScale = new Vector3(1.04f, 1, 1);            
            objects[2].localPosition = new Vector3(-207, 194, -140);
            // Objects 3, 4 and 5 all take object 3's current width, and only their heights change,
            // to 1850, 1960 and 1950.
            objects[3].gameObject.GetComponent<UIWidget>().SetDimensions((int)objects[3].gameObject.GetComponent<UIWidget>().localSize.x, 1850);
            objects[4].gameObject.GetComponent<UIWidget>().SetDimensions((int)objects[3].gameObject.GetComponent<UIWidget>().localSize.x, 1960);
            objects[5].gameObject.GetComponent<UIWidget>().SetDimensions((int)objects[3].gameObject.GetComponent<UIWidget>().localSize.x, 1950);
        }
        if (id == 2) // exit game popup
        {
            objects[0].localPosition = new Vector3(0, -119, 0);
            objects[1].localPosition = new Vector3(0, 66, 0);
            objects[2].localPosition = new Vector3(0, 250, 0);
            objects[3].localPosition = new Vector3(-108, -218, 0);
            objects[4].localPosition = new Vector3(108, -218, 0);
            objects[5].localPosition = new Vector3(1, -137, 0);
            objects[6].localPosition = new Vector3(1, -94, 0);
        }
        if (id == 3) // kick from server popup
        {
            objects[0].localPosition = new Vector3(0, 19.3f, 0);
            objects[1].localPosition = new Vector3(0, -247, 0);
            objects[2].localPosition = new Vector3(0, -42.1f, 0);

            objects[3].localPosition = new Vector3(0, 128.4f, 0);
            objects[3].localScale = new Vector3(1, 0.94f, 1);
            // Index 6 is only hidden here while indexes 4 and 5 are not touched, yet the array
            // still needs seven entries.
            objects[6].gameObject.SetActive(false);
        }
        if (id == 4) // top menu
        {
            objects[1].localPosition = new Vector3(0, -228, 0);
            objects[2].localPosition = new Vector3(0, -290, 0);

            objects[5].localPosition = new Vector3(0, 23, 0);
            objects[6].localPosition = new Vector3(0, -10.04f, 0);
            objects[7].localPosition = new Vector3(0, -10.04f, 0);
            objects[8].gameObject.SetActive(false);
        }
        if (id == 5) // green button in game
        {
            objects[0].localPosition = new Vector3(0, -398, 0);

            objects[1].localPosition = new Vector3(0, 218, 0);
            objects[2].localPosition = new Vector3(0, 310, 0);
        }
        if (id == 6) // help
        {
            objects[0].localPosition = new Vector3(0,  258.89f,0);

            objects[1].localPosition = new Vector3(-263, -38.2f, 0);
            // Turning the anchor off after setting the position keeps the UIAnchor from moving the
            // object back on later updates.
            objects[1].gameObject.GetComponent<UIAnchor>().enabled = false;
            objects[2].localPosition = new Vector3(-7, -88.5f, 0);
            objects[3].gameObject.GetComponent<UITexture>().SetDimensions(938, 97);
            objects[3].localPosition = new Vector3(0, -70f, 0);
        }
        if (id == 7) // starline
        {
            objects[0].localPosition = new Vector3(0,  198.4f,0);

            objects[1].localPosition = new Vector3(0, 178.6f, 0);
            objects[2].localPosition = new Vector3(0, 54, 0);
            objects[3].localPosition = new Vector3(0, 1.6f, 0);
            objects[4].localPosition = new Vector3(0, 2.7f, 0);
            objects[5].localPosition = new Vector3(113.16f, -121.8f, 0);
            objects[6].localPosition = new Vector3(-8.6f, -160.6f, 0);
            objects[7].localPosition = new Vector3(0, 129.6f, 0);
        }
        if (id == 10) // start animation scene
        {
            objects[0].localPosition = new Vector3(0, -280, 0);

            objects[1].localPosition = new Vector3(0, 189, 0);
            objects[2].localPosition = new Vector3(0, 243, 0);
            objects[3].localPosition = new Vector3(-208, 170, 0);
            objects[4].localPosition = new Vector3(0, 211, 0);
        }
        if (id == 11) // score board
        {
            objects[0].localPosition = new Vector3(0, 240, 0);

            objects[1].localPosition = new Vector3(0, 12.5f, 0);
            objects[1].localScale = new Vector3(0.85f, 1, 1);
            objects[2].localPosition = new Vector3(0, 282, 0);
            // baseClipRegion is a Vector4 struct, so it is copied, edited and assigned back;
            // assigning to a component of the property's result directly would not compile.
            Vector4 clipRegion = objects[2].GetComponent<UIPanel>().baseClipRegion;
            clipRegion.y = -301;
            clipRegion.w = 380;
            objects[2].GetComponent<UIPanel>().baseClipRegion = clipRegion;

            objects[3].localPosition = new Vector3(0, 215, 0);
            objects[3].localScale = new Vector3(1, 0.85f, 1);
        }
        if (id == 12) // close window popup
        {
            objects[0].localScale = new Vector3(0.9f, 0.9f, 0.9f);
            objects[1].localPosition = new Vector3(0, 188, 0);
        }
        if (id == 13) // load scene animation
        {
            objects[0].localScale = new Vector3(0.7f, 0.7f, 0.7f);
            objects[0].localPosition = new Vector3(-0.4f, -30, 0);

            objects[1].localPosition = new Vector3(-0.4f, -21.6f, 0);

            objects[2].localPosition = new Vector3(-0.4f, -21.6f, 0);

            objects[3].localScale = new Vector3(0.8f, 0.8f, 0.8f);
            objects[3].localPosition = new Vector3(-0.4f, -28, 0);

            objects[4].localScale = new Vector3(0.7f, 0.7f, 0.7f);
            objects[4].localPosition = new Vector3(-0.4f, -41f, 0);
        }
        if (id == 14) // yellow label
        {
            objects[0].localPosition = new Vector3(0, 247, 0);
        }
    }

    #endregion
}
