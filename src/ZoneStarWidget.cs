/*
 * Shows a zone number with a row of star slots and animates stars popping in one after another,
 * each with a delayed particle burst. Start hides everything. InitStar shows the number and slots
 * and sets the first stars to full scale. StartAnimate queues the remaining star animations in a
 * shared list. Each star's easing-finished handler pulls the next star from the end of that list,
 * so stars run in ascending order, and the after-animation callback fires once the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZoneStarWidget : GarnoviaMonoBehaviour
{
    public UIEasingController easingController;
    public NGUI_Node[] stars;
    public UISprite[] starSlots;
    public StarsResultPopup.StarParticle[] starParticles;
    public UILabel zoneNumberLabel;
    public UISprite zoneNumberForeground;
    private int currentStarAmount;
    private Action finishAnimateStar;
    private Action afterStarAnimateDelegate;
    /// <summary>
    /// Pending star animations are stored highest index first, so taking from the end yields the
    /// next higher star.
    /// </summary>
    public List<Action> starDelegateList = new List<Action>();

    public void Start()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            starSlots[i].enabled = false;
            stars[i].transform.localScale = Vector3.zero;

            starParticles[i].mainParticle.Stop();
            starParticles[i].subParticle.Stop();
        }

        zoneNumberLabel.enabled = false;
        zoneNumberForeground.enabled = false;
    }

    public void InitStar(int zoneNumber, int starAmount)
    {
        zoneNumberLabel.enabled = true;
        zoneNumberForeground.enabled = true;

        zoneNumberLabel.text = zoneNumber.ToString();

        for (int i = 0; i < stars.Length; i++)
        {
            starSlots[i].enabled = true;
            if (i < starAmount)
            {
                stars[i].transform.localScale = Vector3.one;
            }
        }
    }

    public void StartAnimate(int startStar, int endStar, Action afterStarAnimatedCallback)
    {
        // When endStar is below startStar, no star animates and the callback runs at once; equal
        // values still animate startStar.
        if (endStar < startStar)
        {
            if (afterStarAnimatedCallback != null)
            {
                afterStarAnimatedCallback();
            }
            return;
        }

        afterStarAnimateDelegate = afterStarAnimatedCallback;
        // Example: startStar 0 and endStar 3 queues stars 2 then 1, animates star 0 now, and the
        // finish handlers then pull star 1 and then star 2.
        for (int i = endStar - 1; i > startStar; i--)
        {
            int index = i;
            starDelegateList.Add(() => AnimateStar(index));
        }
        AnimateStar(startStar);
    }

    private void AnimateStar(int index)
    {
        // An index past the star array ends the sequence and fires the callback directly.
        if (index >= stars.Length)
        {
            if (afterStarAnimateDelegate != null)
            {
                afterStarAnimateDelegate();
            }
            return;
        }

        stars[index].transform.localScale = Vector3.zero;

        // The delegate is kept after the easing finishes, and the handler clears it itself as its
        // last step.
        stars[index].scaleAction.isClearDelegateAfterFinish = false;
        stars[index].scaleAction.isIgnoreTimeScale = true;
        stars[index].scaleAction.finishEasingDelegate = () =>
            {
            // Settles the star from its 1.2x overshoot back to 1 over 0.1 s; the next star starts
            // right away rather than after this settle.
            stars[index].scaleAction.Easing(stars[index].transform.localScale, Vector3.one, 0.1f, EasingType.EaseInCubic);

            if (starDelegateList.Count > 0)
                {
                    finishAnimateStar = starDelegateList[starDelegateList.Count - 1];
                    starDelegateList.RemoveAt(starDelegateList.Count - 1);
                }
                else
                {
                    finishAnimateStar = null;
                }

            if (finishAnimateStar != null)
                {
                    finishAnimateStar();
                }
                else if (afterStarAnimateDelegate != null)
                {
                    afterStarAnimateDelegate();
                }

            stars[index].scaleAction.finishEasingDelegate = null;
            };

        // Particles restart from time zero 0.15 s into the star's 0.4 s scale-up.
        TimerAlarm.LazyTimer(0.15f, () =>
        {
            starParticles[index].mainParticle.time = 0;
            starParticles[index].subParticle.time = 0;
            starParticles[index].mainParticle.Play();
            starParticles[index].subParticle.Play();
        }, true);

        // The star scales from zero to 1.2x over 0.4 s with time scale ignored, and the finish
        // handler above then runs.
        stars[index].scaleAction.Easing(Vector3.one * 1.2f, 0.4f, EasingType.EaseOutCubic);
    }
}
