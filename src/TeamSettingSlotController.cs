using UnityEngine;

/// <summary>
/// Team slot widgets; the WarriorUISlotProperty is built in Awake, before the popup's Start uses
/// it.
/// </summary>
public class TeamSettingSlotController : MonoBehaviour
{
    /// <summary>Fusion slot of the base warrior; the material slots come before it.</summary>
    public const int BASE_WARRIOR = 6;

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
