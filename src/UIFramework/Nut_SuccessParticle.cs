using System;
using UnityEngine;

/// <summary>
/// Stage-clear effect on the map: colours the two stage nodes and flies a particle from the
/// cleared stage to the newly reached one.
/// </summary>
public class Nut_SuccessParticle : BonMonoSinglaton<Nut_SuccessParticle>
{
	public Color clearedColor = Color.white;
	public Color reachedColor = Color.white;
	public Color bossColor = Color.white;
	public float travelTime = 1f;

	private Transform particleTran;
	private Transform fromTran;
	private Transform toTran;
	private Action finishDelegate;
	private float elapsed;

	public void ChangeNodeColorForParticle(NGUI_Node previousNode, NGUI_Node currentNode, StageBossIndex bossNode = StageBossIndex.None)
	{
		if (previousNode != null)
		{
			previousNode.color = bossNode == StageBossIndex.Previous ? bossColor : clearedColor;
		}
		if (currentNode != null)
		{
			currentNode.color = bossNode == StageBossIndex.Current ? bossColor : reachedColor;
		}
	}

	/// <summary>
	/// Moves particle from one stage to the other over travelTime, hides it and then calls
	/// finish. Without a particle or an end point, finish is called at once.
	/// </summary>
	public void PlaySuccessParticleWithTransform(GameObject particle, Transform from, Transform to, Action finish)
	{
		if (particle == null || from == null || to == null)
		{
			if (finish != null) finish();
			return;
		}
		particleTran = particle.transform;
		fromTran = from;
		toTran = to;
		finishDelegate = finish;
		elapsed = 0f;
		particleTran.position = from.position;
		particle.SetActive(true);
	}

	private void Update()
	{
		if (particleTran == null) return;
		elapsed += Time.deltaTime;
		float ratio = travelTime <= 0f ? 1f : Mathf.Clamp01(elapsed / travelTime);
		particleTran.position = Vector3.Lerp(fromTran.position, toTran.position, ratio);
		if (ratio < 1f) return;

		particleTran.gameObject.SetActive(false);
		particleTran = null;
		Action finish = finishDelegate;
		finishDelegate = null;
		if (finish != null) finish();
	}
}
