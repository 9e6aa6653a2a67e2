/*
 * Ice companion that builds one SlowData from its status, with normal and boss percentage and
 * duration, and assigns it to each spawned CBIce.
 */
using UnityEngine;

public class COIce : Companion 
{
	SlowData _slowData;
	public float slowDuration = 1.5f;
	public float slowPercentage = 1;
	public float bossSlowDuration = 1.5f;
	public float bossSlowPercentage = 1;
	
	#region Init and Shoot Methods

	protected override void InitCustomization (GameStats.WarriorStatus warriorStatus)
	{
		// The as-cast yields null for any other status type, and the next line would then throw.
		GameStats.IceWarriorStatus _warriorStatus = warriorStatus as GameStats.IceWarriorStatus;
		
		slowPercentage = _warriorStatus.slowPercentage;
		slowDuration = _warriorStatus.slowDuration;
		bossSlowPercentage = _warriorStatus.bossSlowPercentage;
		bossSlowDuration = _warriorStatus.bossSlowDuration;

		// Built once per init; SetBulletProperties hands it to every bullet fired afterwards.
		_slowData = new SlowData(slowPercentage, slowDuration, bossSlowPercentage, bossSlowDuration);
	}

	public override void SetBulletProperties ()
	{
		cacheBulletInstance.GetComponent<CBIce>().slowData = _slowData;
	}

	#endregion
}
