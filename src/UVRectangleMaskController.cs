/*
 * Drives a square UI texture as a zoomable mask by changing its UV rectangle rather than its size.
 * SetScale turns a scale into a UV rect, and ScaleAnim eases the scale toward a target frame by
 * frame. At the end it can hand over to the TweenScale pulse or hide the texture. Both animation
 * entry points cancel any running animation and show the texture first.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(TweenScale))]
[RequireComponent(typeof(UITexture))]
public class UVRectangleMaskController : MonoBehaviour {
	TweenScale tweenScale;
	UITexture uiTexture;
    int baseHeight = 1600;
    float sensitivity = 100.0f;
    public float scale = 1.0f;
    //mask의 정중앙이 공교롭게도.. 좌우 +50.3f , 상하 +50.2f 이다. 이 지점을 중심으로
    //오차범위 내에 들어왔다.
    Vector2 someConstant = new Vector2(50.3f, 50.2f);
    float adjustSensitivity = -0.130f;

  	void Awake()
	{
		tweenScale = transform.GetComponent<TweenScale>();
		uiTexture = transform.GetComponent<UITexture>();
		uiTexture.width = baseHeight;
		uiTexture.height = baseHeight;
		uiTexture.enabled = false;
	}

    public void SetUITextureEnable(bool _enable)
    {
        uiTexture.enabled = _enable;
    }

    public void StopPulse()
    {
        tweenScale.enabled = false;
    }

	public void SetScale(float _scale)
    {
        scale = _scale;
        Rect rect = uiTexture.uvRect;
        // A larger scale gives a smaller UV window, so the texture is magnified. Scale 1 gives
        // size 100 and x = 100 × (−(50.3 − 0.13) / 100) = −50.17, and scale 2 gives size 50 and x
        // ≈ −25.02.
        float size = sensitivity / scale;
        rect.width = size;
        rect.height = size;
        rect.x = size * (-(someConstant.x + adjustSensitivity * scale) / sensitivity);
        rect.y = size * (-(someConstant.y + adjustSensitivity * scale) / sensitivity);
        uiTexture.uvRect = rect;
	}

    public void SetScaleAnim(float beginScale, float endScale, float damping = 5.0f, bool isDisable = false)
    {
        StopAllCoroutines();
        uiTexture.enabled = true;
        StartCoroutine(ScaleAnim(false, beginScale, endScale, damping, isDisable));
    }

    public void SetScaleAnimPulse(float beginScale, float endScale, float damping = 5.0f, bool isDisable = false)
	{
        StopAllCoroutines();
        uiTexture.enabled = true;
        StartCoroutine(ScaleAnim(true, beginScale, endScale, damping, isDisable));
	}

	IEnumerator ScaleAnim(bool isPulse, float beginScale, float endScale, float damping = 5.0f, bool isDisable = false)
	{
		float threshhold = 0.05f;
        SetScale(beginScale);
        // SetScale stores scale at each step, so the Lerp always starts from the current value,
        // and the loop stops once scale is within 0.05 of endScale.
        while (Mathf.Abs(scale - endScale) > threshhold)
		{
            SetScale(Mathf.Lerp(scale, endScale, Time.deltaTime * damping));
            yield return null;
		}
		if (isPulse)
		{
			tweenScale.enabled = true;
		}
        SetScale(endScale);
		if (isDisable)
		{
			uiTexture.enabled = false;
		}
    }
}
