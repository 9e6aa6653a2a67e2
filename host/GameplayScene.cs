using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The GamePlay scene: the run, its HUD and the popups shown over it.</summary>
        private static void BuildGameplay()
        {
            GameObject root = Obj("GamePlay", null, "GamePlayMapManager", "BaseGameplayEvents", "PowerUpManager", "PatternManager",
                "PoolManager", "IntroCutSceneManager", "CompanionManager", "GamePlayPlayerData", "GameplaySoundController");
            GameObject ui = Obj("UI Root", null, "UIRoot", "UIPanel", "GameplayHUDController");
            Obj("Player", root.transform, "PlayerController", "BoxCollider", "Rigidbody");
            Panels(ui.transform);
            Music(ui.transform);
            Activate(ui);
            Activate(root);
        }
    }
}
