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
            Set(go, go.GetComponent(FindType("TeamSettingPopup")) != null ? "TeamSettingPopup" : "FusionPopup", "warriorHolderController", Comp(holder, "TeamSettingWarriorHolderController"));
            if (Comp(go, "TeamSettingPopup") != null)
            {
                var labels = new System.Collections.Generic.List<UILabel>();
                for (int i = 0; i < locators.Length; i++) labels.Add(Obj("unlockLabel" + i, go.transform, "UILabel").GetComponent<UILabel>());
                Set(go, "TeamSettingPopup", "bgGroupLabel", labels);
            }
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
}
