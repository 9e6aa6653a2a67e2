/*
 * Holds one day slot's widgets. EnableRewardFx plays the collect sound, particles and tweens, and
 * leaves the slot with the same collected look that SetupRewardSlots gives past days.
 */
using UnityEngine;

public class DailyBonusUISlot : MonoBehaviour {

	public UILabel dayNumber;
	public UILabel amount;
	public UISprite rewardIcon;
	
	public GameObject iconCollected;
	public GameObject collectedShade;
	public GameObject collectedShadeDayFrame;

	public WarriorNodeRefHolder warriorUINode;

	public GameObject specialSlotEffect;

	public TweenAlpha tweenBackgroundAlphaIcon; 
	public TweenAlpha tweenBackgroundAlphaDayNR;

	public TweenScale tweenIconCollectedScale;

	public GameObject particleEmiter;

	public GameObject WarriorNodeGO;

	public GameObject RewardIconGO;

	public GameObject AmountGO;

	public void EnableRewardFx()
	{
		MasterAudio.PlaySound ("unlock");

		particleEmiter.gameObject.SetActive(true);

		iconCollected.gameObject.SetActive(true);

		collectedShade.gameObject.SetActive(true);
		collectedShadeDayFrame.gameObject.SetActive(true);

		// Starting both fades from zero makes the collected overlay fade in from fully
		// transparent.
		tweenBackgroundAlphaIcon.from = 0.0f;
		tweenBackgroundAlphaIcon.PlayForward();
		
		tweenBackgroundAlphaDayNR.from = 0.0f;
		tweenBackgroundAlphaDayNR.PlayForward();

		tweenIconCollectedScale.PlayForward();

		amount.gameObject.SetActive(false);

		specialSlotEffect.gameObject.SetActive(false);
	}
}
