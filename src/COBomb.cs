/*
 * Bomb companion that derives an outer damage from its status and writes inner and outer damage
 * onto each spawned CBBomb.
 */
using UnityEngine;

public class COBomb : Companion 
{
	public float outerDamage;
	
	#region Init and Shoot Methods
	protected override void InitCustomization (GameStats.WarriorStatus warriorStatus)
	{
		base.InitCustomization (warriorStatus);

		GameStats.BombWarriorStatus _warriorStatus = warriorStatus as GameStats.BombWarriorStatus;
		
		if (_warriorStatus != null) 
		{
			// Example: extraRadiusPercentage 50 and attackPower 40 give 50 * 40 / 100 = 20.
			outerDamage = (_warriorStatus.extraRadiusPercentage * _warriorStatus.attackPower) / 100;
		}
	}
	
	public override void SetBulletProperties ()
	{
		// With a shaman aura present, both values are scaled by the summed multiplier and rounded
		// to whole numbers.
		cacheBulletInstance.GetComponent<CBBomb>().innerDamage = (!_shamanAura) ?  attackPower : Mathf.RoundToInt(attackPower * _shamanAura.GetSumAttackAmplifier());
		cacheBulletInstance.GetComponent<CBBomb>().outerDamage = (!_shamanAura) ?  outerDamage : Mathf.RoundToInt(outerDamage * _shamanAura.GetSumAttackAmplifier());
	}

	#endregion
}
