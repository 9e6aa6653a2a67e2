/*
 * Drives the star-line HUD, which has two parts. A bonus panel is filled with a localized title, a
 * rating and a point figure, then an animator trigger plays it. A distance label is shown while
 * the next line is near. Awake hides both parts and registers the static instance that
 * StarLineManager calls.
 */
using UnityEngine;

public class StarLineGUIManager : UIContent 
{
    public static StarLineGUIManager instance;

    [HideInInspector]
    public UIEasingController easingController;
    public Transform bonusGroupObject;
    public Transform nextLineDistanceObject;
    public UILabel bonusTypeLabel;
    public UILabel bonusTitleLabel;
    public UILabel bonusAmountLabel;
    public UILabel nextLineDistanceLabel;
    public Animator animator;

    public bool isShowDistanceMeter = false;

	void Awake () 
    {
        instance = this;
        easingController = BonExtensionMethods.GetOrAddComponent<UIEasingController>(transform);
        nextLineDistanceObject.gameObject.SetActive(false);
        bonusGroupObject.gameObject.SetActive(false);
    }

    public void InitBonus(StarLineBonusTyoe _type)
    {
        bonusGroupObject.gameObject.SetActive(true);
        Nut_StringLocalize.instance.LocalizingText(bonusTitleLabel, "STARLINE_BONUS_BONUS", string.Empty, false);
        if (_type == StarLineBonusTyoe.normal)
        {
            bonusTypeLabel.text = string.Empty;
            // The figures 1000, 1500 and 3000 are display text only; the score StarLineManager
            // adds for the same hit is 100, 150 or 300.
            bonusAmountLabel.text = 1000.ToString();
        }
        else if (_type == StarLineBonusTyoe.good)
        {
            Nut_StringLocalize.instance.LocalizingText(bonusTypeLabel, "STARLINE_BONUS_GOOD", string.Empty, false);
            bonusAmountLabel.text = 1500.ToString();
        }
        else if (_type == StarLineBonusTyoe.excellent)
        {
            Nut_StringLocalize.instance.LocalizingText(bonusTypeLabel, "STARLINE_BONUS_EXCELLENT", string.Empty, false);
            bonusAmountLabel.text = 3000.ToString();
        }

        // Fires on every call, so a bonus type that matches none of the branches still plays the
        // animation, with the labels left as they were.
        animator.SetTrigger("Show");
    }

    public void InitDistanceLabel ( int distance )
    {
        isShowDistanceMeter = true;
        nextLineDistanceObject.gameObject.SetActive(true);
        // Shows the distance as given with an M suffix, so 200 becomes "200M".
        nextLineDistanceLabel.text = distance.ToString() + "M";
    }

    public void DisableDistanceLabel()
    {
        nextLineDistanceObject.gameObject.SetActive(false);
        isShowDistanceMeter = false;
    }
}
