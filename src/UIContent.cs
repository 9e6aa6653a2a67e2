/*
 * Instantiates content prefabs from Resources/UI/Content into UIPanelManager panels found by
 * depth, and caches each instance in its panel's contentDict by name. Content can hide itself and
 * ask its panel to hide when nothing else is shown.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIContent : MonoBehaviour
{

    /// <summary>
    /// Built once on first access and keyed by asset name; Dictionary.Add throws if two assets
    /// share a name.
    /// </summary>
    public static Dictionary<string, Object> contentDNAPrefabDict
    {
        get
        {
            if (mContentDNAPrefabDict == null)
            {
                mContentDNAPrefabDict = new Dictionary<string, Object>();
                Object[] mContentDNAs = Resources.LoadAll("UI/Content");
                for (int i = 0; i < mContentDNAs.Length; i++)
                {
                    mContentDNAPrefabDict.Add(mContentDNAs[i].name, mContentDNAs[i]);
                }
            }
            return mContentDNAPrefabDict;
        }
    }

    [HideInInspector]
    public UIPanelManager parentPanel;

    private static Dictionary<string, Object> mContentDNAPrefabDict;
    public static UIContent InstantiateContent(string name, int depth)
    {
        return InstantiateContent(name, UIPanelManager.GetPanelManagerByDepth(depth));
    }
    /// <summary>
    /// Activates the panel at that depth and returns its existing content of that name,
    /// instantiating it only on the first request.
    /// </summary>
    public static UIContent GetContent(string name, int depth)
    {
        UIPanelManager panelManager = UIPanelManager.GetPanelManagerByDepth(depth);
        panelManager.gameObject.SetActive(true);
        Dictionary<string, UIContent> contentDict = panelManager.contentDict;
        if (contentDict.ContainsKey(name))
        {
            return contentDict[name];
        }
        else
        {
            return InstantiateContent(name, depth);
        }

    }


    /// <summary>
    /// Returns null when no prefab has that name. Each call creates a new instance and adds it to
    /// the panel's contentDict, so a second call for a name the panel already holds throws;
    /// GetContent checks first.
    /// </summary>
    public static UIContent InstantiateContent(string name, UIPanelManager panelManager)
    {
        if (contentDNAPrefabDict.ContainsKey(name) == false)
        {
            return null;
        }
        GameObject content = Instantiate(contentDNAPrefabDict[name], Vector3.zero, Quaternion.identity) as GameObject;
        content.transform.parent = panelManager.transform;
        content.transform.ResetTransformation();
        var contentComponent = content.transform.GetOrAddComponent<UIContent>();
        contentComponent.parentPanel = panelManager;
        panelManager.contentDict.Add(name, contentComponent);

        return contentComponent;
    }

    /// <summary>
    /// Deactivates this content; the panel then deactivates as well if none of its contents is
    /// still active.
    /// </summary>
    public void Deactivate()
    {
        gameObject.SetActive(false);
        parentPanel.CheckDeactivateIfNoContentDiaplaying();
    }

}
