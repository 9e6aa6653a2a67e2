/*
 * Runs a timed warning banner. Show fetches the shared content, activates it and starts three
 * coroutines at once: one widens the striped lines and background, one blinks the warning text and
 * one counts down the duration, after which AnimateHide collapses the lines and deactivates the
 * content. Setup waits for Initialize, invoked 0.1 s after Start, which records the target width
 * and collapses everything, and until then the line animations do nothing. Show and hide both call
 * StopAllCoroutines first, so each cancels the other's animations.
 */
using UnityEngine;

public class WarningContent : UIContent
{

	public UISprite[] patternSprites;
	public UITexture bg;

	public UISprite warningText;

    public static bool warningShowing = false;

	int initPatternWidth;
	bool isInitialized;

	public static WarningContent Show(float duration)
	{
		WarningContent ui = GetContent("Warning Content", 25) as WarningContent;
		ui.gameObject.SetActive(true);
		ui.AnimateShow(duration);
        warningShowing = true;
		return ui;
	}

	public static void Hide()
	{
		WarningContent ui = GetContent("Warning Content", 25) as WarningContent;
		ui.Deactivate();
	}

	public static void CallForInitialize()
	{
		WarningContent ui = GetContent("Warning Content", 25) as WarningContent;
	}

	System.Collections.IEnumerator AnimateShowLine()
	{	
		if (isInitialized)
		{
			float speed = 100;
			patternSprites[0].alpha = 1;
			patternSprites[1].alpha = 1;
			bg.alpha = 0.29f;
			patternSprites[0].width = 2;
			patternSprites[1].width = 2;
			bg.width = 2;
			
			float _width = 2;
			// The Lerp aims 10 past initPatternWidth so the loop can finish. For example, with a
			// width of 330 at 60 fps, the first step from 2 toward 340 adds about (340 − 2) ×
			// 0.083 ≈ 28.
			while (_width < initPatternWidth)
			{
				_width = Mathf.Lerp(_width, initPatternWidth + 10, Time.deltaTime * 5);
				bg.width = Mathf.RoundToInt(_width);
				
				patternSprites[0].width = bg.width;
				patternSprites[1].width = bg.width;
				patternSprites[0].transform.localPosition -= Vector3.right * speed * Time.deltaTime;
				patternSprites[1].transform.localPosition += Vector3.right * speed * Time.deltaTime;
				
				yield return null;
			}
			patternSprites[0].width = initPatternWidth;
			patternSprites[1].width = initPatternWidth;
			bg.width = initPatternWidth;
			
			// Once full width is reached, the patterns keep growing and sliding outward until the
			// next StopAllCoroutines.
			StartCoroutine (AnimateMovePattern());
		}
	}

	System.Collections.IEnumerator AnimateHideLine()
	{
		if (isInitialized)
		{
			float _width = bg.width;
			patternSprites[0].width = bg.width;
			patternSprites[1].width = bg.width;
			// Lerping toward 1 while testing against 2 lets the loop end instead of creeping
			// forever.
			while (_width > 2)
			{
				_width = Mathf.Lerp(_width, 1, Time.deltaTime * 10);
				bg.width = Mathf.RoundToInt(_width);
				patternSprites[0].width = bg.width;
				patternSprites[1].width = bg.width;
				yield return null;
			}
			
			patternSprites[0].alpha = 0;
			patternSprites[1].alpha = 0;
			bg.alpha = 0;
			Deactivate ();
		}
	}

	System.Collections.IEnumerator AnimateBlinkText()
	{
		warningText.alpha = 0;
		bool increase = true;
		PlayAleartSound();
		
		// Alpha rises and falls by about one per second, so one full blink takes about two
		// seconds, and the loop runs until StopAllCoroutines.
		while (true)
		{
			if (increase)
			{
				warningText.alpha += Time.deltaTime * 1;
				if (warningText.alpha >= 1) {
					increase = false;
				}
			}
			else
			{
				warningText.alpha -= Time.deltaTime * 1;
				if (warningText.alpha <= 0)
				{
					increase = true;
					PlayAleartSound();
				}
			}
			
			yield return null;
		}
	}

	System.Collections.IEnumerator AnimateMovePattern()
	{
		float speed = 100;
		
		float _width = patternSprites[0].width;
		
		while (true)
		{
			// Width grows 200 units per second while each sprite moves 100 units per second in
			// opposite directions.
			_width += Time.deltaTime * speed * 2;
			patternSprites[0].width = Mathf.RoundToInt(_width);
			patternSprites[1].width = patternSprites[0].width;
			patternSprites[0].transform.localPosition -= Vector3.right * speed * Time.deltaTime;
			patternSprites[1].transform.localPosition += Vector3.right * speed * Time.deltaTime;
			yield return null;
		}
		
		
	}

	void ResetPatternPosition()
	{
		patternSprites[0].transform.SetLocalPositionX(0);
		patternSprites[1].transform.SetLocalPositionX(0);
	}

	System.Collections.IEnumerator CountDown(float duration)
	{
		while (duration > 0)
		{
			duration -= Time.deltaTime;
			yield return null;
		}
		
		AnimateHide();
	}

	System.Collections.IEnumerator StopBlinkText()
	{
		while (warningText.alpha > 0)
		{
			warningText.alpha -= Time.deltaTime;
			yield return null;
		}
	}

	void Initialize()
	{
		if (isInitialized)
		{
			return;
		}
		
		isInitialized = true;
		
		patternSprites[0].alpha = 0;
		patternSprites[1].alpha = 0;
		bg.alpha = 0;
		// The target width is the sprite's authored width plus 30, read before the sprite is
		// collapsed to 2.
		initPatternWidth = patternSprites[0].width + 30;
		patternSprites[0].width = 2;
		patternSprites[1].width = 2;
		bg.width = 2;
		
		Deactivate ();
	}

	void Start()
	{
		Invoke("Initialize", 0.1f);
	}

	void PlayAleartSound()
	{
    }

	void AnimateShow(float duration)
	{
		StopAllCoroutines();
		ResetPatternPosition();
		StartCoroutine(AnimateShowLine());
		
		StartCoroutine(AnimateBlinkText());
		StartCoroutine(CountDown(duration));
	}

	public void AnimateHide()
	{
		StopAllCoroutines();
		ResetPatternPosition();
		StartCoroutine(AnimateHideLine());
		warningText.alpha = 0;
	}
}
