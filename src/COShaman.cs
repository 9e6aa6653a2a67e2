/*
 * Shaman companion that registers an attack-amplifier aura with CompanienShamanAura, under its own
 * owner index, and removes it when destroyed.
 */
using UnityEngine;

public class COShaman : Companion 
{
	public float attackAmplifier = 1;

	int _ownderIndex = -1;
	
	#region Init and Shoot Methods

	protected override void InitCustomization (GameStats.WarriorStatus warriorStatus)
	{
		GameStats.ShamanWarriorStatus _warriorStatus = warriorStatus as GameStats.ShamanWarriorStatus;
		
		// Each aura adds (multiplier - 1) to the shared sum, so 1 adds nothing.
		attackAmplifier = _warriorStatus.GetBuffMultiplier();

		_ownderIndex = BonMonoSinglaton<CompanienShamanAura>.instance.GetOwnerIndex();
		BonMonoSinglaton<CompanienShamanAura>.instance.AddAura(new CompanienShamanAura.Aura(attackAmplifier, _ownderIndex));
	}

	void OnDestroy()
	{
		BonMonoSinglaton<CompanienShamanAura>.instance.RemoveAura(_ownderIndex);
	}
	
	#endregion
}
