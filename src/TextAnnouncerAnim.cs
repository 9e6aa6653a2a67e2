/*
 * Plays a staged announcement. Show puts the text in the label, snaps the background and label to
 * hidden, then chains easings through finish callbacks: the background fades and unfolds, the
 * label unfolds after it, holds for two seconds, folds away, and the background fades out. The
 * pending hold timer is kept in clockList so a repeat Show can cancel it before restarting.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextAnnouncerAnim : MonoBehaviour 
{
	public NGUI_Node label;
	public NGUI_Node bg;
	List<TimerObj> clockList = new List<TimerObj>();
	
	public TextAnnouncerAnim()
	{
	}
	
	public void Show (string text)
	{
		this.label.Label.text = text;
		this.BeginAnimate();
		this.DoAnimate();
	}
	
	//Beginning State
	void BeginAnimate() {
		// Cancelling pending timers first keeps a hold left from an earlier Show from folding the
		// new text early.
		StopAllClock();
		bg.transform.localScale = Vector3.zero;
		bg.scaleAction.StopEasing();
		bg.Alpha = 0.0f;
		bg.alphaAction.StopEasing();
		
		label.transform.localScale = Vector3.zero;
		label.scaleAction.StopEasing();
	}
	
	void StopAllClock() {
		for (int i = 0; i < clockList.Count; i++) {
			if (clockList[i] == null) {
				continue;
			}
			clockList[i].StopTimer();
		}
		clockList.Clear();
	}
	
	void DoAnimate() {
		//출현
		this.bg.alphaAction.Easing(0, 0.6f, 0.3f, EasingType.EaseOutQuad);
		this.bg.scaleAction.Easing(Vector3.right+Vector3.forward, Vector3.one, 0.3f, EasingType.EaseOutQuad);
		//배경 나타난 후 텍스트 등장 그리고 2초 후 사라짐
		this.bg.scaleAction.finishEasingDelegate = () => {
			this.label.scaleAction.Easing(Vector3.right+Vector3.forward, Vector3.one, 0.3f, EasingType.EaseOutQuad);
			this.label.scaleAction.finishEasingDelegate = () => {
				TimerObj clock = TimerAlarm.LazyTimer(2.0f, () => {
					this.label.scaleAction.Easing(Vector3.right+Vector3.forward, 0.3f, EasingType.EaseInQuad);
					this.label.scaleAction.finishEasingDelegate = () => {
						this.bg.alphaAction.Easing(this.bg.Alpha, 0, 0.5f, EasingType.EaseInQuad);
					};
				});
				clockList.Add(clock);
			};
		};
	}
	
	void Awake()
	{
		BeginAnimate();
	}
}
