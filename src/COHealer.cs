/*
 * Healer companion that registers a revive-chance aura with CompanionReviveAura when initialised
 * and removes it by owner index when destroyed.
 */
using UnityEngine;

public class COHealer : Companion 
{
	public float reviveAmplifier = 1;

	int _ownderIndex = -1;
	
	#region Init and Shoot Methods
	protected override void InitCustomization (GameStats.WarriorStatus warriorStatus)
	{
		GameStats.HealerWarriorStatus _warriorStatus = warriorStatus as GameStats.HealerWarriorStatus;
		
		reviveAmplifier = _warriorStatus.revivalChance;
		
		// The index comes from the shaman aura's counter, so healer and shaman indices are drawn
		// from one shared sequence.
		_ownderIndex = BonMonoSinglaton<CompanienShamanAura>.instance.GetOwnerIndex();
		BonMonoSinglaton<CompanionReviveAura>.instance.AddAura(new CompanionReviveAura.Aura(reviveAmplifier, _ownderIndex));
	}

	void OnDestroy()
	{
		BonMonoSinglaton<CompanionReviveAura>.instance.RemoveAura(_ownderIndex);
	}

	#endregion
}
