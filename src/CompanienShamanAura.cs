/*
 * Singleton that holds active shaman auras and caches their combined attack multiplier. AddAura
 * and RemoveAura recompute the cache, so GetSumAttackAmplifier is a plain read that companions and
 * bullets call on each shot.
 */
using UnityEngine;
using System.Collections.Generic;


public class CompanienShamanAura : BonMonoSinglaton<CompanienShamanAura>
{
	public class Aura
	{
		public float atkAmplifier = 1;
		public int ownerIndex = -1;

		public Aura(float _atkAmplifier = 1, int _ownerIndex = -1)
		{
			atkAmplifier = _atkAmplifier;
			ownerIndex = _ownerIndex;
		}
	}

	int indexCount = 0;
	List<Aura> mAuraList = new List<Aura>();
	float cacheAttackAmplifier = 1;

	public void AddAura(Aura _aura)
	{
		mAuraList.Add(_aura);

		UpdateAttackAmplifier();
	}

	public void RemoveAura(int ownerIndexToRemove)
	{
		for(int i = 0; i < mAuraList.Count; i++)
		{
			if(mAuraList[i].ownerIndex == ownerIndexToRemove)
			{
				// Stepping i back keeps the element shifted into slot i from being skipped, so
				// every entry with that owner is removed.
				mAuraList.RemoveAt(i--);
			}
		}

		UpdateAttackAmplifier();
	}

	public int GetOwnerIndex()
	{
		// Post-increment: the first caller gets 0, and each later call gets the next integer.
		return indexCount++;
	}

	void UpdateAttackAmplifier()
	{
		float tmp = 1;

		for(int i = 0; i < mAuraList.Count; i++)
		{
			// Bonuses add rather than multiply: auras of 1.2 and 1.5 give 1 + 0.2 + 0.5 = 1.7.
			tmp += mAuraList[i].atkAmplifier - 1;
		}

		cacheAttackAmplifier = tmp;
	}

	public float GetSumAttackAmplifier()
	{
		return cacheAttackAmplifier;
	}
}
