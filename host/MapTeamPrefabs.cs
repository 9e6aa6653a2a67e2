using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The roster parts of the team setting and fusion popups: a page of eight holder slots under
    /// the slots of the team (or fusion) row, and the drag-and-drop controller whose drop targets
    /// are that row's locators, spaced so a drop lands on one of them.
    /// </summary>
    public static class MapTeamPrefabs
    {
        public static void Roster(GameObject go)
        {
            Component[] locators = (Component[])Get(go, "TeamSettingSlotController", "locators");
            var drops = new System.Collections.Generic.List<Transform>();
            for (int i = 0; i < locators.Length; i++)
            {
                locators[i].transform.localPosition = new Vector3(-300f + 100f * i, 200f, 0f);
                drops.Add(locators[i].transform);
            }
            go.AddComponent(FindType("DragAndDropUIController"));
            Set(go, "DragAndDropUIController", "dropLocators", drops);

            GameObject holder = Obj("warriorHolderController", go.transform, "TeamSettingWarriorHolderController");
            System.Type slotType = FindType("WidgetTeamWarriorSlot");
            System.Array cells = System.Array.CreateInstance(slotType, 8);
            for (int i = 0; i < 8; i++)
            {
                GameObject cell = Obj("cell" + i, holder.transform);
                cell.transform.localPosition = new Vector3(-300f + 100f * (i % 4), -100f * (i / 4), 0f);
                cells.SetValue(cell.AddComponent(slotType), i);
                Obj("cellButton" + i, cell.transform, "NGUI_Button");
            }
            Set(holder, "TeamSettingWarriorHolderController", "warriorSlots", cells);
            // The storage expander: its button takes the click on the collider the expander hides.
            GameObject expander = Obj("slotExpander", holder.transform, "SlotExpander");
            GameObject expand = Obj("slotExpanderButton", expander.transform, "BoxCollider", "SlotExpanderButton");
            Set(expander, "SlotExpander", "buttonCollider", expand.GetComponent<BoxCollider>());
            Set(expander, "SlotExpander", "slotExpanderButton", Comp(expand, "SlotExpanderButton"));
            Set(holder, "TeamSettingWarriorHolderController", "slotExpander", Comp(expander, "SlotExpander"));
            Set(go, go.GetComponent(FindType("TeamSettingPopup")) != null ? "TeamSettingPopup" : "FusionPopup", "warriorHolderController", Comp(holder, "TeamSettingWarriorHolderController"));
            if (Comp(go, "FusionPopup") != null)
            {
                // The result window's detail keys, one per warrior type in the enum's order.
                GameObject window = Obj("fusionDataDisplayWindow", go.transform, "FusionDataDisplayWindow");
                string[] keys = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(
                    System.Linq.Enumerable.Where(System.Enum.GetNames(FindType("WarriorType")), n => n != "None"), n => "FusionMenu_Type_" + n));
                Set(window, "FusionDataDisplayWindow", "elementTypeLocalizeKeycode", keys);
                Set(go, "FusionPopup", "fusionDataDisplayWindow", Comp(window, "FusionDataDisplayWindow"));
            }
            if (Comp(go, "TeamSettingPopup") != null)
            {
                var labels = new System.Collections.Generic.List<UILabel>();
                for (int i = 0; i < locators.Length; i++) labels.Add(Obj("unlockLabel" + i, go.transform, "UILabel").GetComponent<UILabel>());
                Set(go, "TeamSettingPopup", "bgGroupLabel", labels);
            }
        }

        /// <summary>The fusion animation: the six places the materials gather at and the pool of warrior sprites it moves.</summary>
        public static void FusionAnim(GameObject go)
        {
            GameObject places = Obj("locatorGroup", go.transform);
            for (int i = 0; i < 6; i++) Obj("place" + i, places.transform).transform.localPosition = new Vector3(-150f + 60f * i, 100f, 0f);
            Set(go, "FusionAnimContent", "locatorGroup", places.transform);
            GameObject pool = Obj("spritePool", go.transform);
            for (int i = 0; i < 7; i++) Obj("sprite" + i, pool.transform, "NGUI_Node");
            Set(go, "FusionAnimContent", "spritePool", pool.transform);
        }

        /// <summary>The warrior details' sell group: the sell button and its price inside the group a favourite hides.</summary>
        public static void SellGroup(GameObject go)
        {
            const string C = "DisplayWarriorPopup";
            GameObject group = Obj("sellGameObjectGroup", go.transform);
            Set(go, C, "sellGameObjectGroup", group);
            GameObject sell = Obj("groupSellButton", group.transform);
            Set(go, C, "groupSellButton", sell.transform);
            Set(go, C, "sellButton", Comp(Scenes.Button(Obj("sellButton", sell.transform, "NGUI_Button"), "sellButton"), "NGUI_Button"));
            Set(go, C, "sellPriceLabel", Obj("sellPriceLabel", sell.transform, "UILabel").GetComponent<UILabel>());
        }
    }

    /// <summary>
    /// Names a drag proxy after its place under the drag panel once it first shows (holder cells
    /// first, then the row's slots), so a drag can name the one it means: DragableWarrior0..
    /// </summary>
    public class ProxyName : MonoBehaviour
    {
        private void Start()
        {
            Transform parent = transform.parent;
            for (int i = 0; parent != null && i < parent.childCount; i++)
            {
                if (parent.GetChild(i) == transform) name = "DragableWarrior" + i;
            }
        }
    }

    /// <summary>
    /// In the scene the team preview's Start ran at load and found the map controller; the preloaded
    /// copy stays hidden until first shown, so the reference is set once the scene has woken
    /// (closing team setting redraws the preview through it).
    /// </summary>
    public class PreviewLink : MonoBehaviour
    {
        private void Start()
        {
            Component preview = (Component)FindType("TeamPreviewPopup").GetField("instance").GetValue(null);
            if (preview != null) Set(preview.gameObject, "TeamPreviewPopup", "_mapSceneControler", Comp(gameObject, "MapSceneController"));
        }
    }
}
