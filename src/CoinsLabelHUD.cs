/*
 * HUD label for a coin count that animates each change with a quick squash-and-restore.
 */
using UnityEngine;

public class CoinsLabelHUD : UIContent 
{
	public int startAmount;
	
	public UILabel coinsLabel;

	ScaleEasing scaleAction;

	int cacheCoin = -1;
	
	[HideInInspector]
	public UIEasingController easingController;

	float duration = 0.05f;

	void Awake()
	{
		scaleAction = this.coinsLabel.transform.GetOrAddComponent<ScaleEasing>();

		this.easingController = this.transform.GetOrAddComponent<UIEasingController>();

		coinsLabel.text = startAmount.ToString();

		cacheCoin = startAmount;

	}

	public void SetCoinsAmount(int amount)
	{
		if(amount == cacheCoin)
		{
			return;
		}

		cacheCoin = amount;

		// Flattens y to zero over 0.05 s; when that finishes, the text is swapped and the scale
		// eases back, so the new number appears mid-animation. An unchanged amount returns early
		// with no animation.
		scaleAction.Easing(Vector3.one, Vector3.forward + Vector3.right, duration, EasingType.LinearTween);
		scaleAction.finishEasingDelegate = delegate() {
			scaleAction.Easing(Vector3.one, duration, EasingType.LinearTween);
			coinsLabel.text = amount.ToString();
		};
	}
}
