using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The map tutorial overlays (UIPrefabs calls them): each phase group holds the overlay buttons,
    /// wired in the inspector to the content's handler, and the blockers laid over the real buttons.
    /// </summary>
    public static class TutorialPrefabs
    {
        public static void Summoning(GameObject go)
        {
            const string C = "Tutorial.UI.TutorialSummoningContent";
            GameObject lobby = Group(go, C, "tutorialClickSummonButton");
            Set(go, C, "summonMenuButton", Button(go, C, lobby, "summonMenuButton", "ClickOnSummonButton").transform);
            GameObject window = Group(go, C, "tutorialSummoningWindow");
            Set(go, C, "summoningBuyButton", Button(go, C, window, "summoningBuyButton", "ClickTutorialBuySummonButton"));
            Set(go, C, "summoningBackButton", Button(go, C, window, "summoningBackButton", "ClickTutorialBackFromSummonWindow"));
        }

        public static void TeamSetting(GameObject go)
        {
            const string C = "Tutorial.UI.TutorialTeamSettingContent";
            Set(go, C, "playButton", Button(go, C, Group(go, C, "playButtonPhase"), "playButton", "TriggerPlayButton").transform);
            Set(go, C, "teamSlot", Button(go, C, Group(go, C, "teamSlotButtonPhase"), "teamSlot", "TriggerTeamSlotButton").transform);
            GameObject drag = Group(go, C, "dragAndDropPhase");
            foreach (string block in new[] { "fusionBlock", "summonBlock", "backBlock", "leftInventoryBlock", "rightInventoryBlock", "plusCoinsBlock", "plusGemsBlock" })
            {
                Set(go, C, block, Obj(block, drag.transform, "BoxCollider").transform);
            }
            Set(go, C, "backButton", Button(go, C, Group(go, C, "backButtonPhase"), "backButton", "TriggerBackButton").transform);
        }

        public static void Fusion(GameObject go)
        {
            const string C = "Tutorial.UI.TutorialFusionContent";
            Set(go, C, "teamSettingTransform", Button(go, C, Group(go, C, "teamSettingUIGroup"), "teamSettingButton", "ClickOnTeamSettingButton").transform);
            Set(go, C, "fusionPopupButtonTransform", Button(go, C, Group(go, C, "fusionUIGroup"), "fusionPopupButton", "ClickOnFusionButton").transform);
            GameObject drag = Group(go, C, "dragUIGroup");
            Set(go, C, "backButtonAfterFusion", Button(go, C, drag, "backButtonAfterFusion", "ClickOnBackButtonAfterFusion"));
        }

        /// <summary>A phase group: a child of the overlay set into the content's field.</summary>
        private static GameObject Group(GameObject go, string component, string field)
        {
            GameObject group = Obj(field, go.transform);
            Set(go, component, field, group);
            return group;
        }

        /// <summary>An overlay button in group whose click calls the content's handler.</summary>
        private static GameObject Button(GameObject go, string component, GameObject group, string name, string method)
        {
            GameObject b = Scenes.Button(Obj(name, group.transform), name);
            InspectorButton click = b.AddComponent<InspectorButton>();
            click.target = (MonoBehaviour)Comp(go, component);
            click.method = method;
            return b;
        }
    }
}
