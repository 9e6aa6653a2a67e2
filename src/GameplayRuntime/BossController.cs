using System;
using System.Collections;
using UnityEngine;
using DarkTonic.MasterAudio;
using SequenceSystem;

/// <summary>
/// Runs the boss of a zone: InitBoss shows it and plays its behaviour sequence. Every boss action
/// hands itself to DoAction, which prepares the boss and calls the action back with the argument
/// it expects. Damage comes in through the hit colliders (BossHitCollider); at zero HP the boss
/// dies, drops its loot and ends the boss round.
/// </summary>
public class BossController : Boss, IGetHitHandler, IGetCustomHitHandler {

	public enum BulletSpawnLocation {
		Front,
		Left,
		Right
	}

	public enum BossBulletMovement {
		Straight,
		Spread
	}

	/// <summary>
	/// One muzzle of a ShootBullet/ShootBulletStart action.
	/// </summary>
	[Serializable]
	public struct BulletProperty {
		public BulletSpawnLocation spawnLocation;
		public BossBulletElement bulletElement;
	}

	/// <summary>
	/// One muzzle of a SpawnBullet action. A class: SpawnBullet keeps the instances in an array
	/// and sets isEndlessShoot afterwards (bulletAmount 0 = shoot until the action ends).
	/// </summary>
	[Serializable]
	public class AdvanceBulletProperty {
		public BulletSpawnLocation spawnLocation;
		public BossBulletElement bulletElement;
		public bool isSpawn;
		public int bulletAmount;
		public bool isEndlessShoot;
	}

	private const float PARAM_DEATH_FALLBACK_TIME = 2.5f;
	private const float PARAM_SUMMON_OFFSET_Y = 10f;
	private const int PARAM_BOSS_SCORE_PER_HP = 1;

	/// <summary>
	/// True while the boss is on screen.
	/// </summary>
	public static bool isAppeared;

	/// <summary>
	/// Speed factor of every action (1 normal); the ice slow lowers it until the ice breaks.
	/// </summary>
	public static float speedMultiplier = 1f;

	private static BossController _instance;

	public SpriteHolder spriteHolder;
	public SpriteRenderer spriteShadow;
	public Shader sh_unlitAlpha;
	public PoolObject poisonParticle;
	public GameObject DEATH_END_PARTICLE;

	public Transform shadowTransform;
	public Transform shieldTransform;
	public Collider airCollider;
	public Collider groundCollider;

	/// <summary>
	/// Boss bullet prefabs (pooled), indexed by BossBulletMovement; index 0 is the fallback.
	/// </summary>
	public BulletBehavior[] bulletPrefabs;
	public GameObject[] shootingSetupParticles;
	public GameObject punchParticle;
	public GameObject teleportParticle;
	public GameObject summonParticle;
	public PoolObject fireballPrefab;

	/// <summary>
	/// Seconds between shots while the boss is shooting, for controllers without shoot animation
	/// events; 0 leaves the shooting to the animation events alone.
	/// </summary>
	public float shootInterval = 0f;

	public Waypoint curretNode;
	public bool isRushing;
	public bool isWarping;
	public bool inFlyAnimation;
	public bool isOnAir;
	public bool isLockAnimation;

	private Vector3 _startLocalPosition;
	private BossBulletMovement _bulletMovement;
	private bool _isDying;
	private bool _isPaused;
	private float _nextSummonSpawnPoint;

	private ShootBullet _shootBullet;
	private BulletProperty[] _shootProperties;
	private bool _isShooting;

	public static BossController GetInstance() {
		return _instance;
	}

	void Awake() {
		_instance = this;
		isAppeared = false;
		speedMultiplier = 1f;
		_startLocalPosition = transform.localPosition;
	}

	void Start() {
		spriteHolder.OnShoot += OnShootTrigger;
		if (_hpBar != null) {
			_hpBar.Hide();
		}
		ShowShadow(false);
	}

	#region Round
	public void InitBoss(int bossId, int hp, int behaviourIndex, bool isBlocking, bool isMegaBoss) {
		_totalHP = hp;
		CurrentHP = hp;
		IsBlockingBoss = isBlocking;
		InitSoulInstance(isMegaBoss ? SoulType.MegaBoss : SoulType.MiniBoss);
		InitDeathParticle(bossId);

		_isDying = false;
		_isPaused = false;
		isLockAnimation = false;
		isRushing = isWarping = inFlyAnimation = isOnAir = false;
		speedMultiplier = 1f;
		_nextSummonSpawnPoint = 0f;

		transform.localPosition = _startLocalPosition;
		spriteHolder.Show();
		spriteHolder.OnShoot -= OnShootTrigger;
		spriteHolder.OnShoot += OnShootTrigger;
		spriteHolder.ChangeSpriteColor(Color.white);
		ChangeAnimationState(SpriteHolder.AnimationState.Idle);
		ShowShadow(true);
		EnableCollider();
		ToggleAirCollider(false);

		if (_hpBar != null) {
			_hpBar.Reset();
			_hpBar.Show();
			_hpBar.UpdateBar(1f);
		}

		isAppeared = true;
		SequenceManager.GetInstance().PlaySequence(behaviourIndex, isBlocking, null, OnSequenceEnd);
	}

	/// <summary>
	/// A sequence that runs out (non-blocking boss) lets the boss escape: the round ends without
	/// the boss star.
	/// </summary>
	void OnSequenceEnd(object sender, EventArgs e) {
		if (_isDying || !isAppeared) {
			return;
		}
		HideBoss();
		if (GamePlayMapManager.instance != null) {
			GamePlayPlayerData.instance.addStarForBoss = false;
			GamePlayMapManager.instance.FinishBossRound();
		}
	}

	void HideBoss() {
		isAppeared = false;
		StopShooting();
		StopSummonLoops();
		StopPaticleShootingSetup();
		ShowPunchParticle(false);
		DeActivateSummonParticle();
		DisableCollider();
		ToggleAirCollider(false);
		ShowShadow(false);
		if (BarrierController.GetInstance() != null) {
			BarrierController.GetInstance().HideBarrier();
		}
		if (_hpBar != null) {
			_hpBar.Hide();
		}
		spriteHolder.Hide();
	}

	public void Pause(bool isPause) {
		_isPaused = isPause;
		if (isPause) {
			StopShooting();
			spriteHolder.SetAnimationSpeed(0f);
		} else {
			spriteHolder.ResetAnimationSpeed();
		}
	}

	public void Resume(float delay) {
		StartCoroutine(ResumeAfter(delay));
	}

	IEnumerator ResumeAfter(float delay) {
		yield return new WaitForSeconds(delay);
		Pause(false);
	}
	#endregion

	#region Actions
	/// <summary>
	/// Double dispatch from BossAction.StartAction: prepares the boss for the action and calls its
	/// DoAction with the argument that action reads.
	/// </summary>
	public void DoAction(BossAction action) {
		if (_isDying) {
			return;
		}

		if (action is JumpTo) {
			action.DoAction(new JumpTo.JumpToArgrument(transform, spriteHolder.GetAnimator()));
		} else if (action is MoveTo) {
			action.DoAction(new MoveTo.MoveToArgrument(transform));
		} else if (action is RushTo) {
			action.DoAction(new RushTo.MoveToArgrument(transform));
		} else if (action is MoveCircle) {
			action.DoAction(new MoveCircle.MoveToArgrument(transform));
		} else if (action is WarpTo) {
			action.DoAction(new WarpTo.WarpToArgrument(this));
		} else if (action is Idle) {
			ChangeAnimationState(SpriteHolder.AnimationState.Idle);
			action.DoAction(EventArgs.Empty);
		} else if (action is FlyStart) {
			FlyStart fly = (FlyStart)action;
			inFlyAnimation = true;
			isOnAir = true;
			spriteHolder.FloatingUp(fly.flyDuration);
			ToggleAirCollider(true);
			StartCoroutine(EndFlyAnimation(fly.flyDuration));
			action.DoAction(EventArgs.Empty);
		} else if (action is FlyStop) {
			FlyStop land = (FlyStop)action;
			spriteHolder.FloatingDown(land.landingDuration);
			StartCoroutine(EndLanding(land.landingDuration));
			action.DoAction(EventArgs.Empty);
		} else if (action is PlayAnimation) {
			PlayAnimation play = (PlayAnimation)action;
			Animator animator = spriteHolder.GetAnimator();
			if (play.bossAnimation == PlayAnimation.BossAnimation.PunchingGround) {
				ChangeAnimationState(SpriteHolder.AnimationState.PunchDown);
				animator.SetBool(SpriteHolder.PARAM_IS_JUMP_DOWN, true);
				ToggleShowPunchParticle(true);
			} else {
				animator.SetBool(SpriteHolder.PARAM_ANIMATION_UPPERBODY_RAISEHAND, true);
			}
			action.DoAction(EventArgs.Empty);
		} else if (action is Summon) {
			// SummonStart is a Summon too; both show the ritual and open the air collider.
			ChangeAnimationState(SpriteHolder.AnimationState.Summon);
			spriteHolder.ChangeAnimatioTrigger(SpriteHolder.AnimationState.Summon);
			if (summonParticle != null) {
				summonParticle.SetActive(true);
			}
			ToggleAirCollider(true);
			action.DoAction(EventArgs.Empty);
		} else if (action is SummonStop) {
			StopSummonLoops();
			DeActivateSummonParticle();
			ToggleAirCollider(false);
			ChangeAnimationState(SpriteHolder.AnimationState.Idle);
			// No call back: SummonStop.StartAction raises its end itself, and its DoAction would raise it a second time.
		} else if (action is ShootBullet) {
			ShootBullet shoot = (ShootBullet)action;
			StartShooting(shoot, shoot.FrontBulletProperty, shoot.LeftBulletProperty, shoot.RightBulletProperty, shoot.animationSpeed);
		} else if (action is ShootBulletStart) {
			ShootBulletStart shoot = (ShootBulletStart)action;
			StartShooting(null, shoot.FrontBulletProperty, shoot.LeftBulletProperty, shoot.RightBulletProperty, shoot.animationSpeed);
		} else if (action is ShootBulletStop) {
			StopShooting();
			ChangeAnimationState(SpriteHolder.AnimationState.Idle);
		} else if (action is global::SpawnBullet) {
			// SpawnBullet(Start) listens to spriteHolder.OnShoot itself and calls SpawnBullet back.
			global::SpawnBullet spawn = (global::SpawnBullet)action;
			spriteHolder.SetAnimationSpeedMultiplier(spawn.animationSpeed);
			ChangeAnimationState(SpriteHolder.AnimationState.Shooting);
			StartShotClock();
			action.DoAction(EventArgs.Empty);
		} else {
			// ShootingSetup, CreateBarrier, SpawnFireball, SpawnPattern, SpawnBulletStop and any other
			// action need no preparation.
			action.DoAction(EventArgs.Empty);
		}
	}

	IEnumerator EndFlyAnimation(float duration) {
		// OnFloat (animation event) clears this as well; the timer covers controllers without it.
		yield return new WaitForSeconds(duration);
		inFlyAnimation = false;
	}

	IEnumerator EndLanding(float duration) {
		yield return new WaitForSeconds(duration);
		isOnAir = false;
		ToggleAirCollider(false);
	}
	#endregion

	#region Shooting
	void StartShooting(ShootBullet shootBullet, BulletProperty front, BulletProperty left, BulletProperty right, float animationSpeed) {
		_shootBullet = shootBullet;
		_shootProperties = new BulletProperty[] { front, left, right };
		_isShooting = true;
		spriteHolder.SetAnimationSpeedMultiplier(animationSpeed);
		ChangeAnimationState(SpriteHolder.AnimationState.Shooting);
		spriteHolder.GetAnimator().SetBool(SpriteHolder.PARAM_ANIMATION_UPPERBODY_SHOOT, true);
		StartShotClock();
	}

	void StopShooting() {
		_isShooting = false;
		_shootBullet = null;
		StopCoroutine("ShotClock");
		spriteHolder.ResetAnimationSpeed();
		Animator animator = spriteHolder.GetAnimator();
		if (animator != null) {
			animator.SetBool(SpriteHolder.PARAM_ANIMATION_UPPERBODY_SHOOT, false);
		}
	}

	void StartShotClock() {
		if (shootInterval > 0f) {
			StopCoroutine("ShotClock");
			StartCoroutine("ShotClock");
		}
	}

	/// <summary>
	/// Fires the shoot events the animation would fire, one round of Front, Left, Right per
	/// interval, for as long as someone listens.
	/// </summary>
	IEnumerator ShotClock() {
		while (isAppeared) {
			yield return new WaitForSeconds(shootInterval * (1 + (1 - speedMultiplier)));
			if (GamePlayMapManager.GAME_PAUSED || _isPaused) {
				continue;
			}
			spriteHolder.ShootingTrigger(BulletSpawnLocation.Front);
			spriteHolder.ShootingTrigger(BulletSpawnLocation.Left);
			spriteHolder.ShootingTrigger(BulletSpawnLocation.Right);
		}
	}

	/// <summary>
	/// Shoot event of the ShootBullet actions: the muzzle that fired spawns its bullet; each Front
	/// shot counts as one volley of a ShootBullet, which ends the action after its third.
	/// </summary>
	void OnShootTrigger(BulletSpawnLocation location) {
		if (!_isShooting || GamePlayMapManager.GAME_PAUSED) {
			return;
		}
		for (int i = 0; i < _shootProperties.Length; i++) {
			if (_shootProperties[i].spawnLocation == location) {
				SpawnBulletAt(location, _shootProperties[i].bulletElement);
			}
		}
		if (location == BulletSpawnLocation.Front && _shootBullet != null) {
			if (_shootBullet.IterateShootEvent()) {
				StopShooting();
			}
		}
	}

	public void SpawnBullet(AdvanceBulletProperty bulletProperty) {
		SpawnBulletAt(bulletProperty.spawnLocation, bulletProperty.bulletElement);
	}

	void SpawnBulletAt(BulletSpawnLocation location, BossBulletElement element) {
		if (bulletPrefabs == null || bulletPrefabs.Length == 0) {
			return;
		}
		GameObject muzzle = location == BulletSpawnLocation.Front ? shootingSetup_Front
			: (location == BulletSpawnLocation.Left ? shootingSetup_Left : shootingSetup_Right);
		Vector3 position = muzzle != null ? muzzle.transform.position : transform.position;
		int prefabIndex = Mathf.Clamp((int)_bulletMovement, 0, bulletPrefabs.Length - 1);

		GameObject bullet = PoolManager.GetInstance().SpawnObject(bulletPrefabs[prefabIndex], position, Quaternion.identity);
		bullet.transform.parent = GamePlayMapManager.instance != null ? GamePlayMapManager.instance.bulletPool : null;
		bullet.GetComponent<BulletBehavior>().InitBulletSprite((int)element);
	}

	public void ShowPaticleShootingSetup(BossBulletMovement bulletType) {
		_bulletMovement = bulletType;
		for (int i = 0; shootingSetupParticles != null && i < shootingSetupParticles.Length; i++) {
			shootingSetupParticles[i].SetActive(i == (int)bulletType);
		}
	}

	public void StopPaticleShootingSetup() {
		for (int i = 0; shootingSetupParticles != null && i < shootingSetupParticles.Length; i++) {
			shootingSetupParticles[i].SetActive(false);
		}
	}
	#endregion

	#region Summon
	void StopSummonLoops() {
		StopCoroutine("DelaySummonMinonsLoop");
		StopCoroutine("DelaySummonFireballLoop");
	}

	/// <summary>
	/// Endless minion summon started by SummonStart; runs until SummonStop, death or escape.
	/// </summary>
	IEnumerator DelaySummonMinonsLoop(SummonStart.SummonMinionLoopPropoties prop) {
		SummonReleaseColumn column = prop.summonReleaseColumn;
		Transform player = PlayerController.instance != null ? PlayerController.instance.transform : null;
		yield return new WaitForSeconds(prop.BeforeSummonDelay * (1 + (1 - speedMultiplier)));
		while (isAppeared) {
			for (int i = 0; i < prop.minionProperties.MinionAmount; i++) {
				while (GamePlayMapManager.GAME_PAUSED || _isPaused) {
					yield return null;
				}
				Vector3 position = transform.position;
				position.y = (player == null ? Summon.PARAM_WORKSHOP_SUMMON_OFFSET_Y : PARAM_SUMMON_OFFSET_Y + player.position.y);
				PatternManager.GetInstance().SummonPattern(column, position, prop.animationSpeed);
				yield return new WaitForSeconds(prop.minionProperties.releaseDelay * (1 + (1 - speedMultiplier)));
				if (prop.minionProperties.isFlipingColumn) {
					column = column == SummonReleaseColumn.Left ? SummonReleaseColumn.Right : SummonReleaseColumn.Left;
				}
			}
			yield return new WaitForSeconds(prop.AfterSummonDelay * (1 + (1 - speedMultiplier)));
		}
	}

	/// <summary>
	/// Endless fireball rain started by SummonStart: a sweep of four fireballs across the lanes,
	/// repeated until SummonStop, death or escape.
	/// </summary>
	IEnumerator DelaySummonFireballLoop(SummonStart.SummonFireballLoopPropoties prop) {
		int[] lanes = prop.summonReleaseColumn == SummonReleaseColumn.Left ? new int[] { 1, 0, -1, -2 } : new int[] { -1, 0, 1, 2 };
		Transform player = PlayerController.instance != null ? PlayerController.instance.transform : null;
		yield return new WaitForSeconds(prop.BeforeSummonDelay * (1 + (1 - speedMultiplier)));
		while (isAppeared) {
			for (int i = 0; i < lanes.Length; i++) {
				while (GamePlayMapManager.GAME_PAUSED || _isPaused) {
					yield return null;
				}
				if (fireballPrefab != null) {
					Vector3 position = new Vector3(lanes[i], (player == null ? 0f : player.position.y) + FireballMover.PARAM_FIREBALL_START_POSITION_Y, 0f);
					GameObject fireball = PoolManager.GetInstance().SpawnObject(fireballPrefab, position, Quaternion.identity);
					fireball.transform.parent = transform.parent;
					FireballMover mover = fireball.GetComponent<FireballMover>();
					mover.fireballSpeed = prop.animationSpeed;
					mover.StartMove(fireball.transform.localPosition.x);
					if (FireballManager.instance != null) {
						FireballManager.instance.Track(mover);
					}
				}
				yield return new WaitForSeconds(prop.fireballProperties.releaseDelay * (1 + (1 - speedMultiplier)));
			}
			yield return new WaitForSeconds(prop.AfterSummonDelay * (1 + (1 - speedMultiplier)));
		}
	}

	public void DeActivateSummonParticle() {
		if (summonParticle != null) {
			summonParticle.SetActive(false);
		}
	}

	/// <summary>
	/// Running y (ahead of the player) where the next boss-queued pattern starts, so summoned
	/// patterns never overlap.
	/// </summary>
	public float GetNextSummonSpawnPoint() {
		float ahead = GamePlayMapManager.instance != null ? GamePlayMapManager.instance.GetExpectSpawningPoint() : SpawnPattern.WORKSHOP_TOP_SCREEN;
		if (_nextSummonSpawnPoint < ahead) {
			_nextSummonSpawnPoint = ahead;
		}
		return _nextSummonSpawnPoint;
	}

	public void AddPatternLength(int length) {
		_nextSummonSpawnPoint += length;
	}

	public void ShowBarrier(BarrierController.ShieldElementData[] data, int hp, float time, bool isDestructable) {
		BarrierController.GetInstance().ShowBarrier(data, hp, time, isDestructable);
	}
	#endregion

	#region Visual
	public void ChangeAnimationState(SpriteHolder.AnimationState state) {
		spriteHolder.ChangeAnimationState(state);
	}

	public void ChangeAnimatioTrigger(SpriteHolder.AnimationState state) {
		spriteHolder.ChangeAnimatioTrigger(state);
	}

	public Transform GetTransform() {
		return transform;
	}

	public Transform GetShadowTransform() {
		return shadowTransform;
	}

	public Transform GetShieldTransform() {
		return shieldTransform;
	}

	public void ShowShadow(bool isShow, bool isAnimate = true, float duration = 0f) {
		if (shadowTransform != null) {
			shadowTransform.gameObject.SetActive(isShow);
		}
	}

	public void ToggleAirCollider(bool isEnable) {
		if (airCollider != null) {
			airCollider.enabled = isEnable && isAppeared && !isWarping;
		}
	}

	/// <summary>
	/// Arms the ground-smash effect; SpriteHolder.OnGroundSmash shows it when the fist lands.
	/// </summary>
	public void ToggleShowPunchParticle(bool isShow) {
		spriteHolder.isShowPunchParticle = isShow;
	}

	public void ShowPunchParticle(bool isShow, bool isRestart = false) {
		if (punchParticle == null) {
			return;
		}
		if (isRestart) {
			punchParticle.SetActive(false);
		}
		punchParticle.SetActive(isShow);
	}

	public void ShowTeleportParticle() {
		if (teleportParticle != null) {
			teleportParticle.SetActive(false);
			teleportParticle.SetActive(true);
		}
	}

	public void DisableCollider() {
		if (groundCollider != null) {
			groundCollider.enabled = false;
		}
		if (airCollider != null) {
			airCollider.enabled = false;
		}
	}

	public void EnableCollider() {
		if (groundCollider != null) {
			groundCollider.enabled = true;
		}
		ToggleAirCollider(isOnAir);
	}
	#endregion

	#region Damage
	public void GetHit(float damage) {
		if (!isAppeared || _isDying || isWarping) {
			return;
		}
		CurrentHP = Mathf.Max(0f, CurrentHP - damage);
		if (_hpBar != null) {
			_hpBar.UpdateBar(_totalHP > 0 ? CurrentHP / _totalHP : 0f);
		}
		if (CurrentHP <= 0f) {
			Die();
		}
	}

	public void GetHit(float damage, Element incomingElement) {
		GetHit(damage);
	}

	public void GetHit(float damage, Element incomingElement, Debuff debuff) {
		GetHit(damage);
	}

	public void GetHit(float damage, Element incomingElement, Debuff debuff, AttackerType bulletType) {
		GetHit(damage);
	}

	public void GetHit(DamageData damageData) {
		GetHit(damageData.damage);
	}

	/// <summary>
	/// Ice: the boss slows by bossSlowPercentage for bossSlowDuration, or until the ice breaks
	/// (BreakingSlow(false) on a jump or rush).
	/// </summary>
	public void SlowDown(SlowData slowData) {
		if (!isAppeared || _isDying) {
			return;
		}
		StopCoroutine("SlowTimer");
		StartCoroutine("SlowTimer", slowData);
	}

	IEnumerator SlowTimer(SlowData slowData) {
		speedMultiplier = Mathf.Clamp01(1f - slowData.bossSlowPercentage / 100f);
		spriteHolder.SetAnimationSpeed(speedMultiplier);
		spriteHolder.ChangeSpriteColor(Color.cyan, false);
		yield return new WaitForSeconds(slowData.bossSlowDuration);
		BreakingSlow(false);
	}

	public void BreakingSlow(bool isSlow) {
		if (isSlow) {
			return;
		}
		StopCoroutine("SlowTimer");
		if (speedMultiplier < 1f) {
			speedMultiplier = 1f;
			spriteHolder.ResetAnimationSpeed();
			spriteHolder.ChangeSpriteColor(Color.white, false);
		}
	}

	/// <summary>
	/// Poison: bossDamagePercentage of the total HP, dealt over bossHpReductionTime.
	/// </summary>
	public void GetPoisonHit(PoisonData poisonData) {
		if (!isAppeared || _isDying) {
			return;
		}
		StopCoroutine("PoisonTimer");
		StartCoroutine("PoisonTimer", poisonData);
	}

	IEnumerator PoisonTimer(PoisonData poisonData) {
		float overallDamage = poisonData.bossDamagePercentage / 100f * _totalHP;
		float dealt = 0f;
		float timer = 0f;
		float duration = Mathf.Max(0.01f, poisonData.bossHpReductionTime);
		while (timer < 1f && isAppeared && !_isDying) {
			if (!GamePlayMapManager.GAME_PAUSED) {
				timer = Mathf.Min(1f, timer + Time.deltaTime / duration);
				GetHit(overallDamage * timer - dealt);
				dealt = overallDamage * timer;
			}
			yield return null;
		}
	}

	void Die() {
		_isDying = true;
		SequenceManager.GetInstance().ForceStopSequence();
		StopShooting();
		StopSummonLoops();
		StopPaticleShootingSetup();
		BreakingSlow(false);
		DisableCollider();
		if (BarrierController.GetInstance() != null) {
			BarrierController.GetInstance().HideBarrier();
		}
		if (_hpBar != null) {
			_hpBar.FadeOutHPBar(0.5f);
		}

		GamePlayPlayerData playerData = GamePlayPlayerData.instance;
		if (playerData != null) {
			playerData.numberKilledBosses++;
			playerData.AddScore(GamePlayPlayerData.scoreType.boss, _totalHP * PARAM_BOSS_SCORE_PER_HP);
		}

		ChangeAnimationState(SpriteHolder.AnimationState.Death);
		isLockAnimation = true;
		SpawnDeathFx();
		// The death clip calls OnDieAnimation through an animation event; the timer covers
		// controllers without it.
		StartCoroutine(DeathFallback());
	}

	IEnumerator DeathFallback() {
		yield return new WaitForSeconds(PARAM_DEATH_FALLBACK_TIME);
		OnDieAnimation();
	}

	/// <summary>
	/// End of the death animation: the boss disappears, drops its loot and the round ends.
	/// </summary>
	public void OnDieAnimation() {
		if (!_isDying || !isAppeared) {
			return;
		}
		StopCoroutine("DeathFallback");
		SpawnDestroyParticle();
		HideBoss();
		isLockAnimation = false;
		if (BossDropController.GetInstance() != null) {
			BossDropController.GetInstance().Show();
		}
		if (GamePlayMapManager.instance != null) {
			GamePlayMapManager.instance.FinishBossRound();
		}
	}

	public void PlayBossDieSound() {
		MasterAudio.PlaySound("SFX-Boss Die FX");
	}
	#endregion
}

/// <summary>
/// Sits on the boss's hit colliders (BossAirCollider, BossGroundCollider) and passes bullet hits
/// and debuffs on to the BossController.
/// </summary>
public class BossHitCollider : MonoBehaviour, IGetHitHandler, IGetCustomHitHandler {
	public void GetHit(float damage) {
		BossController.GetInstance().GetHit(damage);
	}

	public void GetHit(float damage, Element incomingElement) {
		BossController.GetInstance().GetHit(damage);
	}

	public void GetHit(float damage, Element incomingElement, Debuff debuff) {
		BossController.GetInstance().GetHit(damage);
	}

	public void GetHit(float damage, Element incomingElement, Debuff debuff, AttackerType bulletType) {
		BossController.GetInstance().GetHit(damage);
	}

	public void GetHit(DamageData damageData) {
		BossController.GetInstance().GetHit(damageData.damage);
	}

	public void SlowDown(SlowData slowData) {
		BossController.GetInstance().SlowDown(slowData);
	}

	public void GetPoisonHit(PoisonData poisonData) {
		BossController.GetInstance().GetPoisonHit(poisonData);
	}
}
