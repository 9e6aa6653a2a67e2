/*
 * Shows the end-of-zone result popup and animates its stars. ShowStarsResult opens the popup and
 * pops in the stars already earned with SetStar. It then hands off to AnimateStar, which reveals
 * the newly earned stars one after another by chaining calls through starDelegateList. When that
 * chain runs out, afterStarAnimateDelegate plays the zone-completed icon animation, whose end
 * callback is stored until OnEndZoneCompleteAnimation is called. ShowWorldStarResult is a separate
 * path that drives per-zone widgets and reports once every changed zone has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This popup appear after player finish each zone.
/// </summary>
public class StarsResultPopup : BonUI_PopupContent
{
	/// <summary>
	/// Popup depth used both to open this popup and by Hide to close it.
	/// </summary>
	private const int STARRESULT_POPUP_DEPTH = 20;
	private const string STARRESULT_POPUP_STRING_KEY = "Stars Result Popup";
	
	/// <summary>
	/// Seconds used both as the delay before a star's particle burst and as the length of each
	/// short settle-back ease.
	/// </summary>
	private const float PARTICLE_STAR_DELAY = 0.1f;
	private const float DELAY_BEFORE_ANIMATE_STAR = 0.05f;
	
    /// <summary>
    /// Set in Awake; if several instances awake, the last one is kept.
    /// </summary>
    public static StarsResultPopup instance;
	public TextMesh counterLabel;
    public TextMesh counterLabelOutline;
	public Transform textZoneObject;
	public Animator animIconZone;
	public UIEasingController easingController;
	
	[System.Serializable]
	public class StarParticle
	{
		public ParticleSystem mainParticle;
		public ParticleSystem subParticle;
	}
	
	public NGUI_Node[] stars;
	public UISprite[] bgStars;
	public StarParticle[] starExplode;
    public ZoneStarWidget[] zoneStarWidgets;

    public Action onEndZoneCompleteAnimation;

	public delegate void FinishAnimateStar();
	public FinishAnimateStar finishAnimateStar;
	public Action afterStarAnimateDelegate;
	/// <summary>
	/// Pending AnimateStar calls, taken from the end of the list, so they are pushed in descending
	/// star order to run in ascending order.
	/// </summary>
	public List<FinishAnimateStar> starDelegateList = new List<FinishAnimateStar>();
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		StarParticleInitialize();	
	}

	/// <summary>
	/// Stops both particle systems of every star, so none play until PlayStarExplode starts them.
	/// </summary>
	public void StarParticleInitialize()
	{
		for(int i=0; i<starExplode.Length; i++)
		{
			starExplode[i].mainParticle.Stop();
			starExplode[i].subParticle.Stop();
		}
	}

	public static StarsResultPopup ShowStarsResult(int zoneNumber, int currentStar, int startStarAmount, int endStarAmount, Action afterStar = null)
    {
		StarsResultPopup popup = BonUI_PopupContent.Show(STARRESULT_POPUP_DEPTH, (int)BonUI_PopupContent.ZoneIndex.LEVEL_4, STARRESULT_POPUP_STRING_KEY) as StarsResultPopup;
        Flurry.FlurryController.instance.LogEvent("RUN_EVENT_COMPLETEZONE", new Dictionary<string, string>
        {
            {"current_star_amount", currentStar.ToString()},
            {"best_star_amount", PlayerData.instance.GetStarAmount(zoneNumber).ToString()}
        });
		popup.ResetStar();

		// afterStarAnimateDelegate is only assigned when afterStar is given; it runs the
		// zone-completed animation for zoneNumber and calls afterStar once that animation's end is
		// reported.
		if(afterStar != null)
		{
			popup.afterStarAnimateDelegate = ()=>{
				popup.PlayZoneCompletedAnimation(zoneNumber, () => {
					if(afterStar != null)
					afterStar();
				});
			};
		}

		// Once the last already-earned star settles, the new stars are revealed. Example: start 1,
		// end 4 pushes delegates for indices 3 and 2, then AnimateStar(1) runs; each finished star
		// pops the last entry, so 2 and then 3 follow, and afterStarAnimateDelegate runs after 3.
		// With no new stars it runs straight away.
		popup.SetStar(startStarAmount, Vector3.one, true, ()=>{			
			if(startStarAmount < endStarAmount)
			{
				for(int i=endStarAmount-1; i>startStarAmount; i--)
				{
					int index = i;
					popup.starDelegateList.Add(()=>{ popup.AnimateStar(index); });
				}

				popup.AnimateStar(startStarAmount);
			}
			else
			{
				if(popup.afterStarAnimateDelegate != null)
				popup.afterStarAnimateDelegate();
			}
		});

		return popup;
    }

    public struct ZoneStarData
    {
        public int zoneIndex;
        public int pastStarAmount;
        public int currentStarAmount;
    }

    /// <summary>
    /// zoneStarWidgets needs at least as many entries as zoneStarDatas; each widget starts at its
    /// past star count and is given zoneIndex+1.
    /// </summary>
    public void ShowWorldStarResult(IList<ZoneStarData> zoneStarDatas, Action onEndAnimate)
    {
        bool hasAnimation = false;
        int pendingAnimations = 0;
        for (int i = 0; i < zoneStarDatas.Count; ++i)
        {
            zoneStarWidgets[i].InitStar(zoneStarDatas[i].zoneIndex+1, zoneStarDatas[i].pastStarAmount);
            var zone = zoneStarDatas[i];
            // Only zones whose star count changed animate. onEndAnimate fires once, after the last
            // of them has finished.
            if (!zone.currentStarAmount.Equals(zoneStarDatas[i].pastStarAmount))
            {
                hasAnimation = true;
                pendingAnimations++;
                zoneStarWidgets[i].StartAnimate(zoneStarDatas[i].pastStarAmount, zoneStarDatas[i].currentStarAmount, () =>
                {
                    // Each finished zone waits one second before it is counted off, and
                    // onEndAnimate runs when the count reaches zero.
                    TimerAlarm.LazyTimer(1.0f, () =>
                    {
                        if (--pendingAnimations == 0 && onEndAnimate != null)
                            onEndAnimate();
                    });
                });
            }
        }

        // With no changed zone, onEndAnimate still runs, after the same one-second pause.
        if (!hasAnimation && onEndAnimate != null)
        {
            TimerAlarm.LazyTimer(1.0f, () =>
            {
                onEndAnimate();
            });
        }
    }

	void ResetStar()
	{
		for(int i=0; i<stars.Length; i++)
		{
			stars[i].transform.localScale = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Moves the zone number text to y 500, the same offset Hide uses.
	/// </summary>
	public void HideNumber()
	{
		textZoneObject.transform.localPosition = new Vector3(0, 500, 0);
	}
	public static void Hide()
	{
		if(instance != null)
		{
            instance.textZoneObject.transform.localPosition = new Vector3(0, 500, 0);
        }
        BonUI_PopupContent.Hide(STARRESULT_POPUP_DEPTH);
	}

    /// <summary>
    /// onEndAnimation is only stored here, replacing any earlier one, and runs when
    /// OnEndZoneCompleteAnimation is called.
    /// </summary>
    public void PlayZoneCompletedAnimation(int currentZone, Action onEndAnimation)
    {
        textZoneObject.gameObject.SetActive(true);
        counterLabel.text = currentZone.ToString();
		counterLabelOutline.text = currentZone.ToString();
		animIconZone.SetTrigger("Play");

        onEndZoneCompleteAnimation = onEndAnimation;
    }

	public void OnEndZoneCompleteAnimation()
	{
		if (onEndZoneCompleteAnimation != null)
			onEndZoneCompleteAnimation();
	}
	
	/// <summary>
	/// An index past the last star ends the chain and runs afterStarAnimateDelegate. Otherwise the
	/// star grows from zero to 1.2 over 0.4 seconds while its particle burst starts after
	/// PARTICLE_STAR_DELAY. When the grow ends, it eases back to 1 and starts the next pending star
	/// or, with none left, afterStarAnimateDelegate.
	/// </summary>
	public void AnimateStar(int index)
	{
		if(index >= stars.Length)
		{
			if(afterStarAnimateDelegate != null)
			afterStarAnimateDelegate();

			return;
		}

		stars[index].transform.localScale = Vector3.zero;
		// The delegate is not cleared automatically, so it is set to null by hand at its end,
		// which keeps the settle-back ease started inside it from running it again.
		stars[index].scaleAction.isClearDelegateAfterFinish = false;
		stars[index].scaleAction.isIgnoreTimeScale = true;
		stars[index].scaleAction.finishEasingDelegate = () =>
		{
			stars[index].scaleAction.Easing(stars[index].transform.localScale, Vector3.one, PARTICLE_STAR_DELAY, EasingType.EaseInCubic);

			if(starDelegateList.Count > 0)
			{
				finishAnimateStar = starDelegateList[starDelegateList.Count - 1];
				starDelegateList.RemoveAt(starDelegateList.Count - 1);
			}
			else
			{
				finishAnimateStar = null;
			}

			if(finishAnimateStar != null)
			finishAnimateStar();
			else
			{
				if(afterStarAnimateDelegate != null)
				afterStarAnimateDelegate();
			}

			stars[index].scaleAction.finishEasingDelegate = null;
		};

		TimerAlarm.LazyTimer(PARTICLE_STAR_DELAY, ()=>{
			PlayStarExplode(index);
		}, true);

		stars[index].scaleAction.Easing(Vector3.one * 1.2f, 0.4f, EasingType.EaseOutCubic);
	}
	
	public void PlayStarExplode(int index)
	{
		// Stars without a particle entry get no burst.
		if(index >= starExplode.Length)
			return;
		
		// Rewinding to time 0 restarts a burst that is still playing.
		starExplode[index].mainParticle.time = 0;
		starExplode[index].mainParticle.Play();
		
		starExplode[index].subParticle.time = 0;
		starExplode[index].subParticle.Play();
	}
	
	/// <summary>
	/// Every star is first set to startVector. The first amount stars then either pop to 1.2 and
	/// back to 1 (isAnimate) or snap to 1, and the rest are zeroed with any running ease stopped.
	/// Only the star at index amount-1 calls onEndAnimation when its pop settles, so amount 2
	/// reports when star 1 settles.
	/// </summary>
	public void SetStar(int amount, Vector3 startVector, bool isAnimate, Action onEndAnimation)
	{
		for(int i=0; i<stars.Length; i++)
		{
			int index = i;
			stars[i].transform.localScale = startVector;
			if(amount > i)
			{
				if(isAnimate)
				{
					stars[i].scaleAction.isClearDelegateAfterFinish = false;
					stars[i].scaleAction.isIgnoreTimeScale = true;
					stars[i].scaleAction.Easing(Vector3.one * 1.2f, PARTICLE_STAR_DELAY, EasingType.EaseOutQuad);
					stars[i].scaleAction.finishEasingDelegate = () => {
						stars[index].scaleAction.Easing(Vector3.one * 1.0f, PARTICLE_STAR_DELAY, EasingType.EaseOutQuad);

						if(amount.Equals(index+1) && onEndAnimation != null)
							onEndAnimation();

						stars[index].scaleAction.finishEasingDelegate = null;
					};
				}
				else
				{
					stars[i].transform.localScale = Vector3.one;
				}
			}
			else
			{
				stars[i].transform.localScale = Vector3.zero;
				stars[i].scaleAction.StopEasing();
			}
		}
		
		// With no stars or no animation nothing will report later, so onEndAnimation runs here.
		if(amount.Equals(0) || !isAnimate)
		{
			if(onEndAnimation != null)
			onEndAnimation();
		}
	}
	
	/// <summary>
	/// Iterates over bgStars, so stars and starExplode must be at least as long.
	/// </summary>
	public void HideOnBackToMap()
	{
		for(int i=0; i<bgStars.Length; i++)
        {
			stars[i].gameObject.SetActive(false);
			bgStars[i].gameObject.SetActive(false);
			starExplode[i].mainParticle.Stop();
			starExplode[i].subParticle.Stop();
		}
	}
}
