/*
 * Shows a fraction as a horizontal bar by scaling a child transform named "barPivot" along x, and
 * shows, hides, recolours or fades every sprite in hpBarSprites together. The pivot is found in
 * Start, so UpdateBar calls made before then change nothing.
 */
using UnityEngine;
using System.Collections;

public class ProgressBar : GarnoviaMonoBehaviour 
{
    public SpriteRenderer[] hpBarSprites;

	// MEMBERS:

	private Transform       _barPivot;
	
	private float           _baseProcentage = 1.0f;
	
	void Start () 
	{
		_barPivot = transform.Find("barPivot");
	}

	/// <summary>
	/// Clamps to 0.001..1 so the scale never reaches zero: -0.5 becomes 0.001 and 1.4 becomes 1.
	/// </summary>
	public void UpdateBar(float newValue)
	{
		if (newValue < 0.001f) 
		{
			newValue = 0.001f;
		} 
		else if (newValue > 1) 
		{
			newValue = 1;
		}
		
		if (_barPivot) 
		{
			_barPivot.localScale = new Vector3(newValue, 
			                                   _barPivot.localScale.y, 
			                                   _barPivot.localScale.z);
		}
	}

    public void Hide()
    {
        foreach (var sprite in hpBarSprites)
        {
            sprite.enabled = false;
        }
    }

    public void Show()
    {
        foreach (var sprite in hpBarSprites)
        {
            sprite.enabled = true;
        }
    }
	
    //  Reset enemy HP bar color
    public void Reset()
    {
        Color basicColor = new Color(1F, 1, 1, 1);
        
        foreach (var sprite in hpBarSprites)
        {
            sprite.color = basicColor;
        }
    }
	
	/// <summary>
	/// Restarting by name means a repeat fade-in starts over from transparent.
	/// </summary>
	public void FadeInHPBar(float fadeTime)
	{
		StopCoroutine("FadingIn");
		StartCoroutine("FadingIn", fadeTime);
	}
	
	public void FadeOutHPBar(float fadeTime)
	{
		StopCoroutine("FadingOut");
		StartCoroutine("FadingOut", fadeTime);
	}

    IEnumerator FadingOut(float _fadeTime)
    {
        float timer = 0F;
        Color defaultColor = new Color(1F, 1F, 1F, 1);
        Color fadedColor = new Color(1F, 1F, 1F, 0);

        while (timer <= 1)
        {
            Color targetColor = Color.Lerp(defaultColor, fadedColor, timer);
			foreach (var sprite in hpBarSprites) {
				sprite.color = targetColor;
			}

            // The timer grows by deltaTime/fadeTime, so a fadeTime of 0.5 reaches full fade after
            // about half a second.
            timer += Time.deltaTime / _fadeTime;

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator FadingIn(float _fadeTime)
    {
        float timer = 0F;
        Color defaultColor = new Color(1F, 1F, 1F, 0);
        Color fadedColor = new Color(1F, 1F, 1F, 1);

        while (timer <= 1)
        {
            Color targetColor = Color.Lerp(defaultColor, fadedColor, timer);
			foreach (var sprite in hpBarSprites) {
				sprite.color = targetColor;
			}
            timer += Time.deltaTime / _fadeTime;
            yield return new WaitForEndOfFrame();
        }

    }
}
