using UnityEngine;

/// <summary>
/// Experience bar: SetPercent takes 0-100 and fills the bar sprite by that share.
/// </summary>
public class XpBarUI : MonoBehaviour
{
	public UISprite fillSprite;

	public void SetPercent(float percent)
	{
		fillSprite.fillAmount = Mathf.Clamp01(percent / 100f);
	}
}
