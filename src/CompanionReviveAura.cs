/*
 * Singleton that holds revive auras registered by healers, each a percent chance tagged with an
 * owner index. GetReviveChanceSuccess rolls once per counted aura and succeeds on the first roll
 * that lands under that aura's chance.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompanionReviveAura : BonMonoSinglaton<CompanionReviveAura>
{
	public class Aura
	{
		public float reviveAmplifier = 1;
		public int ownerIndex = -1;

		public Aura(float _reviveAmplifier = 1, int _ownerIndex = -1)
		{
			reviveAmplifier = _reviveAmplifier;
			ownerIndex = _ownerIndex;
		}
	}

	int indexCount = 0;
	List<Aura> mAuraList = new List<Aura>();

	public void AddAura(Aura _aura)
	{
		mAuraList.Add(_aura);
	}

	public void RemoveAura(int ownerIndexToRemove)
	{
		for(int i = 0; i < mAuraList.Count; i++)
		{
			if(mAuraList[i].ownerIndex == ownerIndexToRemove)
			{
				mAuraList.RemoveAt(i--);
			}
		}
	}

	public int GetOwnerIndex()
	{
		return indexCount++;
	}

	public bool GetReviveChanceSuccess(bool isHealer)
	{
		// With isHealer the last entry in the list is left out of the rolls; an empty list then
		// gives -1, the loop does not run, and the result is false.
		int n = mAuraList.Count - (isHealer ? 1 : 0);

		for(int i = 0; i < n; i++)
		{
			float randv = Random.Range(0f, 100f);
			// Rolls are independent: chances 30 and 50 fail together 0.7 * 0.5 = 35% of the time,
			// so the result is true about 65% of the time.
			if(randv < mAuraList[i].reviveAmplifier)
			{
				return true;
			}
		}

		return false;
	}
}
