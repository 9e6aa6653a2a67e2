/*
 * Holds inspector references to one team preview slot's level, element, star and spawn widgets.
 */
using UnityEngine;

public class TeamPreviewPopupWarriorSlot : MonoBehaviour
{
    public UILabel warriorLevelLabel;
    public UISprite warriorElementSprite;
    public WarriorNodeStarHolder stars;
    public Transform levelIcon;
    public Transform elementIcon;
    public Transform startsGO;
    public Transform spawnPoint;
}
