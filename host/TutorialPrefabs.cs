/*
 * Builds the three map tutorial overlays that UIPrefabs registers. Each method gets the new
 * content object and makes one child group per phase through Group, which also stores that group
 * in the content's same-named field. Under each group go buttons whose clicks call the content's
 * handler methods by name. The team setting drag phase gets collider-only blockers instead of
 * buttons. All field, method and component names are looked up by string, so they must match the
 * tutorial content classes exactly.
 */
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
            // The summon menu button's field receives its Transform, while the window's buy and
            // back buttons are stored as GameObjects.
            GameObject lobby = Group(go, C, "tutorialClickSummonButton");
            Set(go, C, "summonMenuButton", UIPrefabs.Click(go, "summonMenuButton", C, "ClickOnSummonButton", lobby).transform);
            GameObject window = Group(go, C, "tutorialSummoningWindow");
            Set(go, C, "summoningBuyButton", UIPrefabs.Click(go, "summoningBuyButton", C, "ClickTutorialBuySummonButton", window));
            Set(go, C, "summoningBackButton", UIPrefabs.Click(go, "summoningBackButton", C, "ClickTutorialBackFromSummonWindow", window));
        }

        public static void TeamSetting(GameObject go)
        {
            const string C = "Tutorial.UI.TutorialTeamSettingContent";
            Set(go, C, "playButton", UIPrefabs.Click(go, "playButton", C, "TriggerPlayButton", Group(go, C, "playButtonPhase")).transform);
            Set(go, C, "teamSlot", UIPrefabs.Click(go, "teamSlot", C, "TriggerTeamSlotButton", Group(go, C, "teamSlotButtonPhase")).transform);
            GameObject drag = Group(go, C, "dragAndDropPhase");
            // Each of the seven blockers is a bare child of the drag phase carrying only a
            // BoxCollider, stored as a Transform in the field of the same name.
            foreach (string block in new[] { "fusionBlock", "summonBlock", "backBlock", "leftInventoryBlock", "rightInventoryBlock", "plusCoinsBlock", "plusGemsBlock" })
            {
                Set(go, C, block, Obj(block, drag.transform, "BoxCollider").transform);
            }
            Set(go, C, "backButton", UIPrefabs.Click(go, "backButton", C, "TriggerBackButton", Group(go, C, "backButtonPhase")).transform);
        }

        public static void Fusion(GameObject go)
        {
            const string C = "Tutorial.UI.TutorialFusionContent";
            // The field name and the object name differ here: the field is teamSettingTransform,
            // but the object is named teamSettingButton.
            Set(go, C, "teamSettingTransform", UIPrefabs.Click(go, "teamSettingButton", C, "ClickOnTeamSettingButton", Group(go, C, "teamSettingUIGroup")).transform);
            Set(go, C, "fusionPopupButtonTransform", UIPrefabs.Click(go, "fusionPopupButton", C, "ClickOnFusionButton", Group(go, C, "fusionUIGroup")).transform);
            GameObject drag = Group(go, C, "dragUIGroup");
            Set(go, C, "backButtonAfterFusion", UIPrefabs.Click(go, "backButtonAfterFusion", C, "ClickOnBackButtonAfterFusion", drag));
        }

        /// <summary>A phase group: a child of the overlay set into the content's field.</summary>
        private static GameObject Group(GameObject go, string component, string field)
        {
            // The group is named after its field, so each phase object carries the same name as
            // the field that holds it.
            GameObject group = Obj(field, go.transform);
            Set(go, component, field, group);
            return group;
        }
    }
}
