using UnityEngine;

/// <summary>
/// Team slot widgets; the WarriorUISlotProperty is built in Awake, before the popup's Start uses
/// it.
/// </summary>
public class TeamSettingSlotController : MonoBehaviour
{
    public WidgetTeamWarriorSlot[] locators;
    public UISprite[] locatorSprites;
    public NGUI_Node[] locatorNodes;
    public WarriorUISlotProperty warriorUISlot;

    public TweenScale[] borderTweenScale;
    
    void Awake()
    {
        warriorUISlot = new WarriorUISlotProperty(locators, 0);
    }
}
