using UnityEngine;

/// <summary>
/// Anything a bullet can damage: minions, boss bullets, the boss's hit colliders and its barrier.
/// </summary>
public interface IGetHitHandler {
	void GetHit(float damage);
	void GetHit(float damage, Element incomingElement);
	void GetHit(float damage, Element incomingElement, Debuff debuff);
	void GetHit(float damage, Element incomingElement, Debuff debuff, AttackerType bulletType);
	void GetHit(DamageData damageData);
}

/// <summary>
/// Targets that take the ice slow and the poison of companion bullets.
/// </summary>
public interface IGetCustomHitHandler {
	void SlowDown(SlowData slowData);
	void GetPoisonHit(PoisonData poisonData);
}

/// <summary>
/// Content that can be hidden and shown again (pooled pickups, the boss drop rig).
/// </summary>
public interface IHideAbleContent {
	void Hide();
	void Show();
}
