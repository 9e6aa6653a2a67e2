/*
 * Companion bullet whose extra hit effect passes poisonData, filled in by
 * COPoison.SetBulletProperties, to the target's GetPoisonHit.
 */
using UnityEngine;

public class CBPoison : CompanionBullet 
{
	[HideInInspector]
	public PoisonData poisonData;
	
	public override void ApplyBulletEffect(IGetCustomHitHandler getHitHandler)
	{
		getHitHandler.GetPoisonHit(poisonData);
	}
	
	public override WarriorType BulletType 
	{
		get
		{
			return bulletType;
		}
	}
}
