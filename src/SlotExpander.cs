/*
 * Shows or hides the slot-expansion button's collider, sprites and labels. It also shifts the cost
 * label sideways according to how many characters its text has.
 */
using UnityEngine;

public class SlotExpander : GarnoviaMonoBehaviour
{
    private const string PARAM_COIN = "Shop_win0_6";
    private const string PARAM_GEM = "Shop_win0_4";
    public const int PARAM_SPACE_COIN = 5;
    
    public Collider buttonCollider;
    public UISprite[] buttonSprite;
    public UILabel[] buttonLabel;
    public UILabel costLabel;
    public UISprite typeSprite;
    public SlotExpanderButton slotExpanderButton;

    private readonly Vector3 PARAM_TEXT_LENGTH_1 = new Vector3(-2, -30f, 0);
    private readonly Vector3 PARAM_TEXT_LENGTH_3 = new Vector3(12, -30f, 0);
    private readonly Vector3 PARAM_TEXT_LENGTH_4 = new Vector3(22, -30f, 0);
    private readonly Vector3 PARAM_TEXT_LENGTH_5 = new Vector3(44, -30f, 0);

    public void ToggleVisibility(bool isShow)
    {
        // The collider is toggled together with the visuals, so a hidden button gets no clicks.
        buttonCollider.enabled = isShow;

        foreach (UISprite sprite in buttonSprite)
        {
            sprite.enabled = isShow;
        }

        foreach (UILabel label in buttonLabel)
        {
            label.enabled = isShow;
        }

        SetTextureAndValue();
    }

    public void SetTextureAndValue()
    {
    }

    public void SetCoinGroupPos(string _text)
    {
        int length = _text.Length;
        // Lengths 3, 4 and 5 give x offsets 12, 22 and 44, and any other length gives x = -2, with
        // y fixed at -30. For example, "1500" has length 4 and places the label at (22, -30, 0).
        Vector3 vectorLength = length == 3
            ? PARAM_TEXT_LENGTH_3
            : length == 4 ? PARAM_TEXT_LENGTH_4 : length == 5 ? PARAM_TEXT_LENGTH_5 : PARAM_TEXT_LENGTH_1;
        costLabel.transform.localPosition = vectorLength;
    }
}
