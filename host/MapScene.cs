using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The Map scene: the controller that opens the lobby, status bars and world map (contents
        /// loaded by name), the map's own helpers, and the panels and popup layer they are shown on.
        /// </summary>
        private static void BuildMap()
        {
            GameObject root = Obj("UI Root", null, "UIRoot", "UIPanel");
            PopupLayer(root.transform);
            // The team preview lives in the scene from the start (the shop and charms reach its instance).
            GameObject preview = root.transform.Find("_18 Popup").gameObject;
            Set(preview, "BonUI_StandardPopup", "preloadContentStringPaths", new[] { "TeamPreview Popup" });
            Music(root.transform);
            Obj("XPBar", root.transform, "XPBarManager");
            Obj("CharmSlots", root.transform, "Nut_CharmSlotSimulated");
            Obj("WarriorUnlock", root.transform, "Nut_WarriorUnlockController");
            GameObject controller = Obj("MapSceneController", root.transform, "MapSceneController", "MapSceneSoundController");
            controller.AddComponent<PreviewLink>();
            Panels(root.transform);
            Activate(root);
            Set(controller, "MapSceneController", "ramaPrefabReference", null);
        }
    }
}
