/*
 * Registers each UI panel in the shared object registry under its UIPanel depth so UIContent can
 * find it. It tracks the contents instantiated into it and hides the panel once none of them is
 * active.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIPanelManager : MonoBehaviour
{
    [HideInInspector]
    public int depth;
    public Dictionary<string, UIContent> contentDict = new Dictionary<string, UIContent>();


    /// <summary>
    /// Returns null when no panel has registered that depth.
    /// </summary>
    public static UIPanelManager GetPanelManagerByDepth(int _depth)
    {
        if (BonMonoSinglaton<ObjectRegisteringManager>.instance.GetObjectDict<UIPanelManager>().ContainsKey(_depth) == false)
        {
            return null;
        }

        return BonMonoSinglaton<ObjectRegisteringManager>.instance.GetObjectDict<UIPanelManager>()[_depth] as UIPanelManager;
    }
    /// <summary>
    /// Without a UIPanel the object is not registered and depth stays 0.
    /// </summary>
    void Initialize()
    {
        var tmpUIPanelComponent = gameObject.GetComponent<UIPanel>();
        if (tmpUIPanelComponent == null)
        {
            return;
        }
        depth = tmpUIPanelComponent.depth;

        //Add to global dictionary
        BonMonoSinglaton<ObjectRegisteringManager>.instance.AddObjectToObjectDict(depth, this);
    }

    /// <summary>
    /// Registration happens while the object is active; the panel then starts hidden until
    /// UIContent.GetContent activates it.
    /// </summary>
    void Awake()
    {
        Initialize();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Deactivates the panel only when every tracked content is inactive; an empty contentDict
    /// deactivates it as well.
    /// </summary>
    public void CheckDeactivateIfNoContentDiaplaying()
    {
   
        foreach (var item in contentDict)
        {
            if (item.Value.gameObject.activeSelf)
            {
                return;
            }
        }
        gameObject.SetActive(false);
    }
}
