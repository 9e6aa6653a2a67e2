/*
 * Animates a fill bar with a marker that follows curves along it, and slides the whole panel in
 * and out horizontally. UpdateSliderValue sets both the fill and the marker from a single 0-to-1
 * value. ShowProgressBar restarts the MoveWindow coroutine, which slides the panel in toward x 0
 * or out toward x -180 in 20-unit steps.
 */
using UnityEngine;
using System.Collections;

public class FeverModeSlider : MonoBehaviour
{
	public static FeverModeSlider instance;
	public UISprite sprite;
	public UISprite shadowEffect;
	public AnimationCurve scaleCurve;
	public AnimationCurve positionXCurve;
	public AnimationCurve positionYCurve;
	public Transform gauge;
	public Transform Rays;

	private float inPosition = 0f;
	private float outPosition = -180f;
	private float moveSpeed = 20f;

	private float initialX = 14f;
	private float initialY = -21.56f;

	private float Xspan = 76f;
	private float Yspan = 7.05f;

	private Vector3 gaugePosition = Vector3.zero;
	private Vector3 gaugeScale = Vector3.one;

	private bool isGoingOut;
	private bool _isNormal;

	void Start()
	{
		sprite.fillAmount = 0;
		instance = this;
		Reset();
	}
	
	public void UpdateSliderShadow(float _value)
	{
		shadowEffect.fillAmount = _value;
	}
	
	public void ShowGauge(bool _isShow)
	{
		gauge.gameObject.GetComponent<UISprite>().enabled = _isShow;
		Rays.gameObject.SetActive(_isShow);
	}
	
	public void UpdateSliderValue( float _value )
	{
		sprite.fillAmount = _value;

		gaugeScale.Set(1.0f, scaleCurve.Evaluate(_value), 1.0f);

		// With curve values 1 and 0.5, the marker lands at x 14 + 76 = 90 and y -21.56 + 3.525 =
		// -18.035.
		gaugePosition.Set(
			initialX + positionXCurve.Evaluate(_value) * Xspan,
			initialY + positionYCurve.Evaluate(_value) * Yspan,
			1.0f
			);

		gauge.localPosition = gaugePosition;
		gauge.localScale = gaugeScale;
	}

	public void ShowProgressBar(bool isShow, bool isNormal) {
		// A hide request is ignored while the panel is still sliding in.
		if (!isShow && isGoingOut)
			return;

		_isNormal = isNormal;
		this.StopCoroutine("MoveWindow");
		StartCoroutine("MoveWindow", isShow);
	}

	public void Reset()
	{
		gauge.gameObject.GetComponent<UISprite>().enabled = false;
		Rays.gameObject.SetActive(false);
		shadowEffect.fillAmount = 0f;
	}

	public IEnumerator MoveWindow(bool isMovingIn) {
		if(isMovingIn) {
			isGoingOut = true;
			// Steps 20 units every 0.02 s until x reaches 0, so a slide from -180 takes nine
			// steps. x is not clamped, so a start that isn't a multiple of 20 ends past 0.
			while (transform.localPosition.x < inPosition)
			{
				transform.localPosition = new Vector3 (transform.localPosition.x + moveSpeed, 
				                                       transform.localPosition.y, transform.localPosition.z);
				yield return new WaitForSeconds (0.02f);
			}
			isGoingOut = false;
			if (_isNormal) {
				yield return new WaitForSeconds (1f); 
			}
		} else {
			while (transform.localPosition.x > outPosition) {
				transform.localPosition = new Vector3 (transform.localPosition.x - moveSpeed, 
				                                       transform.localPosition.y, transform.localPosition.z);
				yield return new WaitForSeconds (0.02f);	
			}
		}
	}
}
