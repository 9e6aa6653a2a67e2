/*
 * Holds one page of team warrior slots: Awake wraps the slots in a WarriorUISlotProperty and
 * attaches a PositionEasing used for page slides.
 */
using UnityEngine;
public class TeamSettingWarriorHolderController : MonoBehaviour
{
    public WidgetTeamWarriorSlot[] warriorSlots;
    public WarriorUISlotProperty warriorUISlot;
    public SlotExpander slotExpander;

    [HideInInspector]
    public PositionEasing moveAction;

    private void Initialize()
    {
        
        warriorUISlot = new WarriorUISlotProperty(warriorSlots, 0);
        moveAction = transform.GetOrAddComponent<PositionEasing>();
    }

    void Awake()
    {
        Initialize();
    }
}
