/*
 * When this starts in the scene named "MapScene", runs the queued static delegate once and clears
 * it; in any other scene it stays queued.
 */
using UnityEngine;

public class Nut_DelegateCollector : MonoBehaviour {

    public delegate void DelegateCollet();
    public static DelegateCollet delegateCollect;

    
    void Start()
    {
        if(SceneLoader.AsyncSceneLoader.GetCurrentSceneName() == "MapScene")
        {
            if(delegateCollect != null)
            {
                delegateCollect();
                delegateCollect = null;

            }
        }
    }
}
