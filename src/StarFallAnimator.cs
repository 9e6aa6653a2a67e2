/*
 * Animates one stage node's stars. They are hidden for 1.5 seconds, then each fades in over 0.1
 * seconds, and the stars drop 64 units in turn, 0.2 seconds apart, while scaling from 2 to 1.
 * mRunningIndex tracks the animating node. While the stars are hidden, mPendingAlpha keeps their
 * original alphas so an interruption can restore them. Initialize must supply the node list first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StarFallAnimator : MonoBehaviour {

	List<MapSelectContentNodeGenerator.StageNode> mStageNodeList;
	int mRunningIndex = -1;
	/// <summary>
	/// Non-null only during the 1.5-second hidden wait.
	/// </summary>
	float[] mPendingAlpha;

	/// <summary>
	/// Restores the running node's saved alphas if it is still in the hidden wait, so an
	/// interruption doesn't leave its stars invisible.
	/// </summary>
	void RestorePendingAlpha(){
		if (mPendingAlpha == null) return;
		NGUI_Node[] stars = mStageNodeList[mRunningIndex].stars;
		for(int i = 0; i<stars.Length; i++){
			stars[i].Alpha = mPendingAlpha[i];
		}
		mPendingAlpha = null;
	}

	public void Initialize(List<MapSelectContentNodeGenerator.StageNode> _stageNodeList)
	{
		mStageNodeList = _stageNodeList;
	}
	
	public void AnimateStarFall(int index){
		RestorePendingAlpha ();
		StopAllCoroutines ();
		mRunningIndex = index;
		StartCoroutine (StarFall (index));
	}

	IEnumerator StarFall(int index){
		NGUI_Node[] stars = mStageNodeList[index].stars;

		float[] initAlpha = new float[stars.Length];
		for(int i = 0; i<stars.Length; i++){
			initAlpha[i] = stars[i].Alpha;
			stars[i].Alpha = 0;
		}
		mPendingAlpha = initAlpha;
		yield return new WaitForSeconds (1.5f);
		mPendingAlpha = null;
		// Evaluates to (0, 64, 0): the stars start 64 units above local zero, where they land.
		Vector3 startPos = -(Vector3.right * 64 * 0) + Vector3.up * 64;
		for(int i = 0; i<stars.Length; i++){
			stars[i].transform.localPosition = startPos;
			stars[i].alphaAction.Easing(0, initAlpha[i], 0.1f, EasingType.LinearTween);
		}
		for(int i = 0; i<stars.Length; i++){
			stars[i].scaleAction.Easing(Vector3.one * 2, Vector3.one, 0.5f, EasingType.LinearTween);
			stars[i].moveAction.Easing(startPos, Vector3.zero, 0.5f, EasingType.EaseOutQuad);
			yield return new WaitForSeconds (0.2f);
		}
		mRunningIndex = -1;
	}

	/// <summary>
	/// If this is the running node, restores any hidden alphas and stops the coroutine. For any
	/// index, it then halts the easing and resets each star to its stored position and scale.
	/// </summary>
	public void StopAnimation(int index){
		if (index == mRunningIndex) {
			RestorePendingAlpha ();
			StopAllCoroutines ();
			mRunningIndex = -1;
		}
		NGUI_Node[] stars = mStageNodeList[index].stars;
		for (int i = 0; i<stars.Length; i++) {
			stars[i].scaleAction.StopEasing();
			stars[i].moveAction.StopEasing();
			stars[i].alphaAction.ForceEndEasing();
			stars[i].transform.localPosition = mStageNodeList[index].starsPos[i];
			stars[i].transform.localScale = mStageNodeList[index].starsScale[i];
		}
	}
}
