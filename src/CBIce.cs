/*
 * Ice companion bullet moving at 9 times the boost multiplier, whose hit passes its slow settings
 * to the target's SlowDown handler.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CBIce : CompanionBullet 
{
	public override WarriorType BulletType { get { return bulletType; } }
	
	protected override void SetBulletSpeed() {
		speed = 9 * GlobalData.BOOST_BULLETS_SPEED_MULTIPLER;
	}

	[HideInInspector]
	public SlowData slowData;
	
	public override void ApplyBulletEffect( IGetCustomHitHandler getHitHandler ) 
	{
		getHitHandler.SlowDown(slowData);
	}
}
