// Stand-in for the NGUI library's UIProgressBar (bar filled to a 0..1 value); see README.
using UnityEngine;

/// <summary>value (0..1) is shown by the foreground sprite's fillAmount.</summary>
public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); ForceUpdate(); }
	}

	public void ForceUpdate()
	{
		UISprite sprite = foregroundWidget as UISprite;
		if (sprite != null) sprite.fillAmount = mValue;
	}
}
