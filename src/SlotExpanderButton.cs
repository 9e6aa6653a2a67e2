/*
 * When clicked, reports to the subscribed handler whether the warrior slots can be expanded by
 * one.
 */
using UnityEngine;

public class SlotExpanderButton : GarnoviaMonoBehaviour
{
    public delegate void OnButtonclicked(bool success);
    public OnButtonclicked onButtonclicked;

    void OnClick()
    {
        onButtonclicked(CombatDataCenter.instance.IsWarriorSlotsExpandable(1));
    }
}
