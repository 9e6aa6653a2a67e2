/*
 * Poison companion that copies normal and boss HP-reduction percentages and durations from its
 * status into one PoisonData, which SetBulletProperties assigns to each spawned CBPoison.
 */
using UnityEngine;

public class COPoison : Companion 
{
	PoisonData _poisonData;
	
	[HideInInspector]
	public float hpReductionPercentage = 1;
	[HideInInspector]
	public float bossHpReductionPercentage = 1;
	[HideInInspector]
	public float damageDuration = 1;
	[HideInInspector]
	public float bossDamageDuration = 1;
	
	
	#region Init and Shoot Methods

	protected override void InitCustomization (GameStats.WarriorStatus warriorStatus)
	{
		GameStats.PoisonWarriorStatus _warriorStatus = warriorStatus as GameStats.PoisonWarriorStatus;
		
		hpReductionPercentage = _warriorStatus.hpReductionPercentage;
		bossHpReductionPercentage = _warriorStatus.bossHpReductionPercentage;
		
		damageDuration = _warriorStatus.hpReductionDuration;
		bossDamageDuration = _warriorStatus.bossHpReductionDuration;
		
		// Arguments go in the order normal duration, normal percentage, boss duration, boss
		// percentage.
		_poisonData = new PoisonData(damageDuration, hpReductionPercentage, 
		                             bossDamageDuration, bossHpReductionPercentage);	
	}

	public override void SetBulletProperties ()
	{
		cacheBulletInstance.GetComponent<CBPoison>().poisonData = _poisonData;
	}

	#endregion
}
