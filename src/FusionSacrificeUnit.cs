/*
 * Shows and edits one slot of the shared FusionSacrificePopup.sacrificeUnits array, chosen by
 * index. UpdateUI redraws the slot and rebinds its buttons, and each button handler changes the
 * array entry and then calls UpdateUI again. An empty slot shows an add button, while a filled
 * slot shows remove, two level numpads, and labels for XP out, element and level.
 */
using UnityEngine;

public class FusionSacrificeUnit : MonoBehaviour
{
    public NGUI_Button addRemoveButton;
    public UISprite addRemoveSprite;

    public NGUI_Button[] levelButtons;
    public UILabel xpOutLabel;
    public UILabel elementLabel;
    public UILabel levelLabel;
    public UISprite imageView;

    /// <summary>
    /// -1 means no slot is assigned, and UpdateUI does nothing until this is set.
    /// </summary>
    public int index = -1;
    void UpdateUI()
    {
        if (index == -1) return;
        if (FusionSacrificePopup.sacrificeUnits[index] == null)
        {
            // Assigning replaces any earlier handler, so repeated refreshes do not stack click
            // actions.
            addRemoveButton.buttonClickedDelegate = delegate
            {
                // A new sacrifice starts at level 0 with the Stone type.
                FusionSacrificePopup.sacrificeUnits[index] = new CombatDataCenter.CompanionUnit(0, WarriorType.Stone);
                UpdateUI();
            };

            addRemoveSprite.spriteName = "button_plus";
            levelButtons[0].gameObject.SetActive(false);
            levelButtons[1].gameObject.SetActive(false);
            xpOutLabel.text = string.Empty;
            elementLabel.text = string.Empty;
            levelLabel.text = string.Empty;
            imageView.spriteName = "ico_04";
        }
        else
        {
            addRemoveButton.buttonClickedDelegate = delegate
            {
                FusionSacrificePopup.sacrificeUnits[index] = null;
                UpdateUI();
            };

            addRemoveSprite.spriteName = "button_close";

            // The numpad callbacks below capture this value, and it stays current because every
            // edit reruns UpdateUI and rebinds them.
            int sacrificeLevel = FusionSacrificePopup.sacrificeUnits[index].level;

            levelButtons[0].gameObject.SetActive(true);
            levelButtons[0].buttonClickedDelegate = delegate
                {
                    BonUI_NumpadPopup.Show(BonUI_StandardPopup.standPopupDict(30),FusionManager.GetStarLevel(sacrificeLevel), delegate(float value)
                    {
                        // Changes only the star part, clamped to 1..5, and keeps the other part
                        // from GetLevel; the stored value is (star-1)*10 + (level-1), so star 3
                        // with level 4 stores 23.
                        value = Mathf.Clamp(value, 1, 5);
                        int level = FusionManager.GetLevel(sacrificeLevel);
                        FusionSacrificePopup.sacrificeUnits[index].level = ((int)value - 1)*10 + level - 1;
                        UpdateUI();
                    });
                };

            levelButtons[1].gameObject.SetActive(true);
            levelButtons[1].buttonClickedDelegate = delegate
            {
                BonUI_NumpadPopup.Show(BonUI_StandardPopup.standPopupDict(30),FusionManager.GetStarLevel(sacrificeLevel), delegate(float value)
                {
                    // Changes only the level part, clamped to 1..10, and keeps the star from
                    // GetStarLevel, so star 2 with level 10 stores 19.
                    value = Mathf.Clamp(value, 1, 10);
                    int level = FusionManager.GetStarLevel(sacrificeLevel);
                    FusionSacrificePopup.sacrificeUnits[index].level = (level - 1)*10 + (int)value - 1;
                    UpdateUI();
                });
            };

            xpOutLabel.text = "Xp Out : " + FusionManager.GetXpOut(sacrificeLevel,FusionSacrificePopup.sacrificeUnits[index].type);
            elementLabel.text = FusionSacrificePopup.sacrificeUnits[index].type.ToString();
            levelLabel.text = string.Empty + FusionManager.GetStarLevel(sacrificeLevel) + " : " + FusionManager.GetLevel(sacrificeLevel);
                imageView.spriteName = "warriorAvatar0";
        }
    }

    void OnEnable()
    {
        // Redraws the slot each time the object is enabled.
        UpdateUI();
    }

}
