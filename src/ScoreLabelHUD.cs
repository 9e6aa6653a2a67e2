/*
 * Keeps two value labels and a team attack power label in step with game values. SetValueAmount
 * writes a new value into one of the two labels and pulses its scale, while SetTeamAttackAmount
 * counts the attack label toward a new value in a coroutine, stopping any count still running.
 */
using UnityEngine;
using System.Collections;
using System;

public class ScoreLabelHUD : UIContent {
    #region member
    public UILabel[] labels;
    #endregion member

    #region variable
    [HideInInspector]
    public UIEasingController easingController;//auto collect move ,scale action 
    private ScaleEasing[] scaleActions;
    public int[] startValueAmount = new int[2];
    public UILabel m_score;
    public UILabel m_scoreNum;
	public UILabel teamAttackPowerLabel;
	private Coroutine teamAttackRoutine;
    private int[] cacheValues = new int[]{-1,-1};
    private float duration = 0.05f;
    private float enlargeScale = 1.5f;
    #endregion variable

    private void Awake()
    {
        //show all starter amount
        scaleActions = new ScaleEasing[2];
        // Needs at least two entries in labels and startValueAmount; the cache starts at the start
        // values, so an equal first update is skipped.
        for (int i = 0; i < 2; i++) 
        {
            scaleActions[i] = labels[i].transform.GetOrAddComponent<ScaleEasing>();
            labels[i].text = startValueAmount[i].ToString();
            cacheValues[i] = startValueAmount[i];
        }
        
        easingController = transform.GetOrAddComponent<UIEasingController>();
    }

    public void SetValueAmount(int index ,int amount)
    {
        // Unchanged values return early, so the pulse plays only on real changes; index must be 0
        // or 1.
        if(amount == cacheValues[index]) return;
        cacheValues[index] = amount;
        labels[index].text = amount.ToString();
        // Scales to 1.5 over 0.05 s, then the finish callback eases back to 1.
        scaleActions[index].Easing(Vector3.one,Vector3.one * enlargeScale,duration,EasingType.LinearTween);
        scaleActions[index].finishEasingDelegate = ()=>{
            scaleActions[index].Easing(Vector3.one,duration,EasingType.LinearTween);
        };
    }

	public void SetTeamAttackAmount(int amount)
	{
	    if (teamAttackRoutine != null) StopCoroutine(teamAttackRoutine);
	    teamAttackRoutine = StartCoroutine(CountDownItems(teamAttackPowerLabel, amount));
    }

	public IEnumerator CountDownItems(UILabel gui, int value)
    {
		// Values under 10 show 0 at once. Otherwise a gap of 50 or less moves one per 0.01 s; a
		// larger gap takes 30 steps of gap/30 and then sets the exact value, so 0 to 200 climbs by
		// 6 to 180, then shows 200. The label must hold a plain integer for int.Parse.
		if(value < 10)
		{
			value = 0;
			gui.text = value.ToString();
			yield break;
		}

		int sign = value > int.Parse(gui.text) ? 1 : -1;
		int currentValue = Math.Abs(value - int.Parse(gui.text));

		if(currentValue <= 50)
		{
			for(int i = 1 ; i <= currentValue;++i)
			{
				gui.text = (Mathf.Abs(int.Parse(gui.text) + sign)).ToString();
				yield return new WaitForSeconds(0.01f);
			}
			gui.text = value.ToString();
		}
		else
		{
			int step = Math.Abs((int.Parse(gui.text) - value)/30);
		
	        for (int i = 0; i < 30; i++)
	        {
				gui.text = (Mathf.Abs(int.Parse(gui.text) + sign * step)).ToString();
	            yield return new WaitForSeconds(0.01f);
	        }
			gui.text = value.ToString();
		}

     }
}
