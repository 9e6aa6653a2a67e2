using UnityEngine;

/// <summary>
/// Sits on a 3D boss model (_Prefabs/Boss/BossID&lt;n&gt;). The model's own Animator fires the
/// animation events here, on the model's GameObject; they are passed on to the SpriteHolder that
/// spawned the model, which handles them as it does for the 2D boss.
/// </summary>
public class BossModel : MonoBehaviour {

	public Renderer[] renderers;
	public RuntimeAnimatorController runtimeAnimatorController;

	private SpriteHolder _holder;

	public void Init(SpriteHolder holder) {
		_holder = holder;
	}

	public void ShootingTrigger(BossController.BulletSpawnLocation bulletLocation) {
		if (_holder != null) _holder.ShootingTrigger(bulletLocation);
	}

	public void OnGroundSmash() {
		if (_holder != null) _holder.OnGroundSmash();
	}

	public void OnLanding() {
		if (_holder != null) _holder.OnLanding();
	}

	public void OnFloat() {
		if (_holder != null) _holder.OnFloat();
	}

	public void OnDie() {
		if (_holder != null) _holder.OnDie();
	}

	public void OnPlayDeadSound() {
		if (_holder != null) _holder.OnPlayDeadSound();
	}

	public void SpawnDieParticle() {
		if (_holder != null) _holder.SpawnDieParticle();
	}

	public void SpawnParticle() {
		if (_holder != null) _holder.SpawnParticle();
	}

	public void SpawnDeathParticle() {
		if (_holder != null) _holder.SpawnDeathParticle();
	}

	public void PlayStompSound() {
		if (_holder != null) _holder.PlayStompSound();
	}

	public void PlayBoucingBackSound() {
		if (_holder != null) _holder.PlayBoucingBackSound();
	}
}
