/*
 * Fades a black tint on this object's renderer material from one alpha to another after an
 * optional delay. Start fades from opaque to clear over one second. Awake stores this instance in
 * the static controller field for other code to call.
 */
using UnityEngine;
using System.Collections;

public class QuadFadeScreenController : MonoBehaviour {

    public static QuadFadeScreenController controller;

	// Use this for initialization
	void Start () {
        
        Fade(1.0f, 0.0f, 1.0f, 0.0f);
	}
	
	void Awake () {
        controller = this;

	}
    
    float timePos =  0.0f;
    /// <summary>
    /// Resetting timePos and stopping running coroutines makes a new fade replace any fade still in
    /// progress.
    /// </summary>
    public void Fade (float beginAlpha, float endAlpha, float duration, float delay=0.0f) 
    {
        timePos = 0.0f;
        StopAllCoroutines();
        StartCoroutine(DoFade(beginAlpha, endAlpha, duration, delay));
    }

    
    IEnumerator DoFade(float beginAlpha, float endAlpha, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);
        Color color = Color.black;
        color.a = beginAlpha;

        // Time.deltaTime and WaitForSeconds both follow timeScale, so a fade stalls while it is 0.
        // With a duration of 0 the loop never runs and the color is left unchanged.
        while (timePos < duration)
        {
            timePos += Time.deltaTime;
            // Clamping makes the last frame land exactly on endAlpha; with a duration of 1, a
            // timePos of 1.02 becomes 1 and the alpha reaches endAlpha.
            if (timePos > duration)
                timePos = duration;

            color.a = Mathf.Lerp(beginAlpha, endAlpha, timePos / duration);
            renderer.material.color = color;

            yield return null;
        }

    }

}
