using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>Set-ups for the map's progress popups (UIPrefabs calls them): what Wire cannot guess.</summary>
    public static class MapProgressPrefabs
    {
        /// <summary>
        /// The quest slots: each slot's animator plays Claim and then spawns the next mission
        /// (Host/QuestSlot), and its claim button (wired in the inspector) is the button sprite.
        /// </summary>
        public static void Quest(GameObject go)
        {
            System.Array slots = UIPrefabs.Arr(go, "QuestPopup", "questSlot", 3);
            foreach (Component slot in slots)
            {
                Animator animator = slot.GetComponent<Animator>() ?? slot.gameObject.AddComponent<Animator>();
                animator.runtimeAnimatorController = Resources.Load("Host/QuestSlot") as RuntimeAnimatorController;
                GameObject claim = Obj("claimButton", slot.transform, "UISprite", "BoxCollider");
                InspectorButton click = claim.AddComponent<InspectorButton>();
                click.target = (MonoBehaviour)slot;
                click.method = "ClaimReward";
                Set(slot.gameObject, "QuestSlotContent", "buttonBackgroundSprite", claim.GetComponent<UISprite>());
            }
            // The close button, wired in the inspector to Hide (the back key presses it too).
            HandlerButton handler = Scenes.Button(Obj("closeButton", go.transform, "NGUI_Button"), "closeButton").AddComponent<HandlerButton>();
            handler.target = (MonoBehaviour)Comp(go, "QuestPopup");
            handler.method = "Hide";
        }
    }

    /// <summary>A button wired in the inspector through its NGUI_Button's delegate, which the back key calls too.</summary>
    public class HandlerButton : MonoBehaviour
    {
        public MonoBehaviour target;
        public string method;

        private void Awake()
        {
            GetComponent<NGUI_Button>().buttonClickedDelegate = () => target.GetType().GetMethod(method).Invoke(target, null);
        }
    }
}
