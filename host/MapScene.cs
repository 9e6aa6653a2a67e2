using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The Map scene: the lobby, the world map and the popups shown over them.</summary>
        private static void BuildMap()
        {
            GameObject root = Obj("UI Root", null, "UIRoot", "UIPanel");
            Music(root.transform);
            Obj("MapSceneController", root.transform, "MapSceneController", "MapSceneSoundController");
            Panels(root.transform);
            Activate(root);
        }
    }
}
