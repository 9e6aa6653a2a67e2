/*
 * Opens the quest popup and fills each quest slot from the quest manager, hiding slots that have
 * no quest. Show stores the opened popup in a static instance. Slots use that instance to ask for
 * a replacement quest through RefreshMission, and OnDestroy clears it. Hide logs a close event and
 * asks the quest manager to check notifications before closing the popup at the same depth used to
 * open it.
 */
using Flurry;
using UnityEngine;

public class QuestPopup : BonUI_PopupContent
{
    private const int PARAM_DEPTH = 40;
    public static QuestPopup instance;
    public QuestSlotContent[] questSlot;

    public static void Show()
    {
        instance = BonUI_PopupContent.Show(PARAM_DEPTH, 5, "Widget - Quest Popup", transitionType: TransitionType.VerticalMove) as QuestPopup;

        #region Flurry log

        FlurryController.instance.LogEvent("CONVERSION_QUEST_FIRSTDISPLAY");

        #endregion

        // Slot i is paired with quest index i, and a null quest leaves that slot hidden.
        for (int i = 0; i < instance.questSlot.Length; i++)
        {
            Quest quest = QuestManager.instance.GetQuest(i);
            if (quest == null)
            {
                instance.questSlot[i].RemoveQuestSlot();
            }
            else
            {
                instance.questSlot[i].SetupQuestData(quest.GetProgress(),
                    quest.GetRewardType(), quest.GetQuestID(), quest.GetRewardAmount());
            }
        }
    }

    public void Hide()
    {
        #region Flurry log

        FlurryController.instance.LogEvent("QUEST_CLICK_CLOSE");

        #endregion

        QuestManager.instance.CheckNotification(true);
        BonUI_PopupContent.Hide(PARAM_DEPTH, transitionType: TransitionType.VerticalMove);
    }

    private void OnDestroy()
    {
        // Drops the static reference so slots stop reaching a destroyed popup.
        instance = null;
    }

    public void RefreshMission(int questSlotIndex)
    {
        // Unlike Show, this asks the manager for a new quest for the slot instead of reading the
        // current one; a null result hides the slot.
        Quest quest = QuestManager.instance.RetrievingNewQuest(questSlotIndex);
        if (quest == null)
        {
            instance.questSlot[questSlotIndex].RemoveQuestSlot();
        }
        else
        {
            instance.questSlot[questSlotIndex].SetupQuestData(quest.GetProgress(),
                quest.GetRewardType(), quest.GetQuestID(), quest.GetRewardAmount());
        }
    }
}
