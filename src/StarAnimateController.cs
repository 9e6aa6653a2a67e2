/*
 * Fades a set of star sprites out over fadeOutTime, then disables them along with their explosion
 * particles; Show cancels a running fade and restores everything at full opacity. The last
 * instance to wake becomes the static instance.
 */
using UnityEngine;
using System.Collections;

public class StarAnimateController :GarnoviaMonoBehaviour {
    public static StarAnimateController instance;
    public UISprite[] starsUI;
    public GameObject[] explosionParticle;
    public float fadeOutTime = 0.25f;
    private readonly Color defaultColor = new Color(1, 1, 1, 1);
    private readonly Color fadeOutColor = new Color(1, 1, 1, 0);
    void Awake()
    {
        instance = this;
    }
    public void Hide()
    {
        // Started by name, so Show can stop it with StopCoroutine using the same name.
        StartCoroutine("FadeOut");
    }

    public void Show()
    {
        StopCoroutine("FadeOut");
        foreach (var star in starsUI)
        {
            star.enabled = true;
            star.color = defaultColor;
        }
        foreach (var particle in explosionParticle)
        {
            particle.SetActive(true);
        }

    }

    IEnumerator FadeOut()
    {
        // Uses Time.time, so the fade follows scaled game time.
        float currentTime = Time.time;
        float targetTime = currentTime + fadeOutTime;

        // The do-while runs at least one frame, and its last pass sets alpha 0 before the sprites
        // are disabled.
        do
        {
            currentTime = Time.time;
            // Alpha is the remaining time over fadeOutTime, clamped at zero: with 0.25 s and 0.1 s
            // elapsed, 0.15 s remains and alpha is 0.6.
            float deltaTime = (targetTime - currentTime) < 0 ? 0 : (targetTime - currentTime);
            foreach (var starSprite in starsUI)
            {
                starSprite.color = new Color(starSprite.color.r, starSprite.color.g, starSprite.color.b, deltaTime / fadeOutTime);
            }
            yield return new WaitForEndOfFrame();

        } while (currentTime < targetTime);

        foreach (var starSprite in starsUI)
        {
            starSprite.enabled = false;
        }

        foreach (var particle in explosionParticle)
        {
            particle.SetActive(false);
        }
    }

}
