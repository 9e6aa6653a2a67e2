/*
 * Collects, in Awake, one button, image, check mark and amount label for each child, sorted, into
 * parallel arrays of the same length. Each child must have at least three sorted children, which
 * are read as image, check mark and label. SetSlot then updates one index in all four arrays.
 */
using UnityEngine;

public class CharmButtonGroup : MonoBehaviour
{
    [HideInInspector]
    public NGUI_Button[] charmButtons;
    [HideInInspector]
    public NGUI_Node[] imageViews;
    [HideInInspector]
    public NGUI_Node[] checkMarks;
    [HideInInspector]
    public NGUI_Node[] amountLabels;

    private void Initializes()
    {
        Transform[] childs = transform.GetSortedChildsTransformArray();

        imageViews = new NGUI_Node[childs.Length];
        charmButtons = new NGUI_Button[childs.Length];
        checkMarks = new NGUI_Node[childs.Length];
        amountLabels = new NGUI_Node[childs.Length];
        for (int i = 0; i < childs.Length; i++)
        {
            charmButtons[i] = childs[i].GetComponent<NGUI_Button>();

            Transform[] checkMarkTmp = childs[i].GetSortedChildsTransformArray();
            imageViews[i] = checkMarkTmp[0].GetComponent<NGUI_Node>();
            checkMarks[i] = checkMarkTmp[1].GetComponent<NGUI_Node>();
            // Each slot starts unchecked with an amount of "0" until SetSlot is called for it.
            checkMarks[i].uiSprite.enabled = false;
            amountLabels[i] = checkMarkTmp[2].GetComponent<NGUI_Node>();
            amountLabels[i].Label.text = "0";
        }
    }

    public void SetSlot(
        int index,
        bool isCheckMark,
        int amount,
        NGUI_Button.ButtonClickedDelegate buttonDelegate = null)
    {
        // The collider is enabled only when a handler is given, so a slot without one cannot be
        // clicked.
        charmButtons[index].collider.enabled = buttonDelegate != null;
        charmButtons[index].buttonClickedDelegate = buttonDelegate;
        checkMarks[index].uiSprite.enabled = isCheckMark;
        amountLabels[index].Label.text = amount.ToString();
    }
    void Awake()
    {
        Initializes();
    }
    void Start()
    {

    }
}
