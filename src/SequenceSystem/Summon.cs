/*
 * Boss summon step that either drops a column of fireballs or releases minion patterns, then
 * raises the end event. DoAction maps actionSpeed to animationSpeed, with a separate table for
 * each summon type, and starts a coroutine by name. Each coroutine waits a pre-delay, releases its
 * objects one at a time with a delay between them, waits a post-delay, turns off BossController's
 * air collider and raises the end event. Every delay is scaled by BossController.speedMultiplier.
 * BreakAction stops the coroutines by the same names they were started with.
 */
using UnityEngine;
using System.Collections;
using SequenceSystem;
using SceneLoader;

namespace SequenceSystem {
	public class Summon : BossAction {        
		
		/// <summary>
		/// Resource path of the pooled prefab that Start loads and that is spawned for each
		/// fireball.
		/// </summary>
		public const string PATH_FIREBALL_RESOURCE_LOCATION = "Prefab/enemy";
		/// <summary>
		/// Height above the player at which fireballs and minions appear.
		/// </summary>
		public const float PARAM_SUMMON_OFFSET_Y = 10f;
		/// <summary>
		/// Fixed minion spawn height, used when no player transform was found.
		/// </summary>
		public const float PARAM_WORKSHOP_SUMMON_OFFSET_Y = 20f;
		
		public enum SummonObject { None, Fireballs, Minions };
		
		[System.Serializable]
		public struct FireballProperties {
			public float releaseDelay;
		}
		
		[System.Serializable]
		public struct MinionProperties {
			public bool isFlipingColumn;
			public int MinionAmount;
			public float releaseDelay;
		}
		
		public Transform playerTransform;
		
		public SummonObject SummonType;
		
		public float ritualTime = 1f;
		public float BeforeSummonDelay = 1f;
		public float AfterSummonDelay = 1f;
		
		/// <summary>
		/// Side used for both fireballs and minions. With isFlipingColumn set, the minion routine
		/// overwrites this field as it alternates.
		/// </summary>
		public SummonReleaseColumn SummonReleaseColumn;

		[SerializeField]
		public MinionProperties minionProperties;
	
		[SerializeField]
		public FireballProperties fireballProperties;
		
		/// <summary>
		/// Set in DoAction from actionSpeed; the fireball routine uses it as each fireball's speed.
		/// </summary>
		protected float animationSpeed;
		
		protected GamePlayMapManager _gamePlayMapManager;
		
		private PoolObject fireballObject;
		
		// Use this for initialization
		private void Start ()
		{
			// Left null when no PlayerController exists, in which case the spawn heights fall back
			// to fixed values.
			if (PlayerController.instance) {
				playerTransform = PlayerController.instance.transform;	
			}
			
			fireballObject = Resources.Load<PoolObject>(PATH_FIREBALL_RESOURCE_LOCATION);
		}
	
		public override void StartAction (object sender, System.EventArgs e)
		{
			BossController.GetInstance ().DoAction (this);
		}
	
		public override void DoAction (System.EventArgs eventArgs)
		{
			_gamePlayMapManager = GamePlayMapManager.instance;
		
			// Fireballs get speeds 2 to 8 and minions 0.5 to 4 across the seven listed levels. A
			// level that matches none of them leaves animationSpeed at its previous value.
			if (SummonType.Equals (SummonObject.Fireballs)) {
				if (actionSpeed.Equals (ActionSpeed.VerySlow)) {
					animationSpeed = 2f;	
				} else if (actionSpeed.Equals (ActionSpeed.Slow)) {
					animationSpeed = 3f;	
				} else if (actionSpeed.Equals (ActionSpeed.Medium)) {
					animationSpeed = 4f;	
				} else if (actionSpeed.Equals (ActionSpeed.Fast)) {
					animationSpeed = 5f;	
				} else if (actionSpeed.Equals (ActionSpeed.VeryFast)) {
					animationSpeed = 6f;	
				} else if (actionSpeed.Equals (ActionSpeed.FuckingFast)) {
					animationSpeed = 7f;	
				} else if (actionSpeed.Equals (ActionSpeed.YOLO)) {
					animationSpeed = 8f;	
				}
			} else if (SummonType.Equals (SummonObject.Minions)) {
				if (actionSpeed.Equals (ActionSpeed.VerySlow)) {
					animationSpeed = 0.5f;	
				} else if (actionSpeed.Equals (ActionSpeed.Slow)) {
					animationSpeed = 0.75f;	
				} else if (actionSpeed.Equals (ActionSpeed.Medium)) {
					animationSpeed = 1f;	
				} else if (actionSpeed.Equals (ActionSpeed.Fast)) {
					animationSpeed = 2f;	
				} else if (actionSpeed.Equals (ActionSpeed.VeryFast)) {
					animationSpeed = 2.25f;	
				} else if (actionSpeed.Equals (ActionSpeed.FuckingFast)) {
					animationSpeed = 2.5f;	
				} else if (actionSpeed.Equals (ActionSpeed.YOLO)) {
					animationSpeed = 4f;	
				}
			}
		
			// A summon type of None ends the action at once, with no summon.
			if (SummonType.Equals (SummonObject.Minions)) {
				StartCoroutine ("DelaySummonMinons", animationSpeed);
			} else if (SummonType.Equals (SummonObject.Fireballs)) {
				StartCoroutine ("DelaySummonFireball", animationSpeed);
			} else {
				CallEndActionEvent ();
			}
		}
		
		private IEnumerator DelaySummonFireball (float _speed)
		{
			// Delays scale by 2 minus speedMultiplier. With a base of 1 s, a multiplier of 1 gives
			// 1 s, 0.5 gives 1.5 s and 1.5 gives 0.5 s.
			yield return new WaitForSeconds (BeforeSummonDelay * (1 + (1 - BossController.speedMultiplier)));
		
			int[] meteorIndexs;
			// Left drops fireballs at x = 1, 0, -1, -2 in that order; any other column drops them
			// at -1, 0, 1, 2.
			if (SummonReleaseColumn.Equals (SummonReleaseColumn.Left)) {
				meteorIndexs = new int[] {
					1,
					0,
					-1,
					-2
				};
			} else {
				meteorIndexs = new int[] {
					-1,
					0,
					1,
					2
				};
			}
			
			PoolManager poolManager = PoolManager.GetInstance();
		
			for (int i = 0; i < meteorIndexs.Length; i+=1) {
				// Spawns 19 units above the player in a Workshop scene and 10 units above
				// elsewhere. Without a player, the base y is 0.
				float fireballStartPosition = AsyncSceneLoader.GetCurrentSceneName().Contains("Workshop") ? 19f : PARAM_SUMMON_OFFSET_Y;
				GameObject fireball = poolManager.SpawnObject(fireballObject, new Vector3 (meteorIndexs [i], (playerTransform == null ? 0 : playerTransform.position.y) + fireballStartPosition, 0), Quaternion.identity);
				fireball.GetComponent<FireballMover> ().fireballSpeed = animationSpeed;
				// The fireball is parented beside the boss, under the boss transform's parent, not
				// under this action.
				fireball.transform.parent = BossController.GetInstance().GetTransform().parent;
				
				
				// The end event is called once every fireball has been released.
				yield return new WaitForSeconds (fireballProperties.releaseDelay * (1 + (1 - BossController.speedMultiplier)));
			}
			// The post-delay runs as a separate named routine, so BreakAction has to stop that
			// name too.
			DelayBeforeEndEvent ();
		}
		
		private void DelayBeforeEndEvent ()
		{
			StartCoroutine ("DelayBeforeEndEventRoutine");
		}
		
		private IEnumerator DelayBeforeEndEventRoutine ()
		{
			yield return new WaitForSeconds (AfterSummonDelay * (1 + (1 - BossController.speedMultiplier)));
			// The air collider is switched off before listeners hear the end.
			BossController.GetInstance ().ToggleAirCollider (false);
			CallEndActionEvent ();
		}
		
		private IEnumerator DelaySummonMinons (float _speed)
		{
			BossController ctl = BossController.GetInstance ();
			yield return new WaitForSeconds (BeforeSummonDelay * (1 + (1 - BossController.speedMultiplier)));
			// In alternating mode the column flips after each release, and the field keeps the
			// last flip. For example, 3 minions starting Left release Left, Right, Left and leave
			// the field at Right.
			if (minionProperties.isFlipingColumn) {
				for (int i = 0; i < minionProperties.MinionAmount; i+=1) {
					if (_gamePlayMapManager != null) {
						Vector3 pos = ctl.transform.position;
						// Set relative to the player when known, otherwise a fixed 20. The x and z
						// come from the boss's position.
						pos.y = (playerTransform == null ? PARAM_WORKSHOP_SUMMON_OFFSET_Y : PARAM_SUMMON_OFFSET_Y + playerTransform.position.y);
						PatternManager.GetInstance ().SummonPattern (SummonReleaseColumn, pos, _speed);
                    } else {
                        Vector3 pos = ctl.transform.position;
                        pos.y = (playerTransform == null ? PARAM_WORKSHOP_SUMMON_OFFSET_Y : PARAM_SUMMON_OFFSET_Y + playerTransform.position.y);
                        PatternManager.GetInstance().SummonPattern(SummonReleaseColumn, pos, _speed);
					}
					yield return new WaitForSeconds (minionProperties.releaseDelay * (1 + (1 - BossController.speedMultiplier)));
					SummonReleaseColumn = (SummonReleaseColumn == SummonReleaseColumn.Left ? SummonReleaseColumn.Right : SummonReleaseColumn.Left);
				}
			} else {
				for (int i = 0; i < minionProperties.MinionAmount; i+=1) {
					if (_gamePlayMapManager != null) {
						Vector3 pos = ctl.transform.position;
						pos.y = (playerTransform == null ? PARAM_WORKSHOP_SUMMON_OFFSET_Y : PARAM_SUMMON_OFFSET_Y + playerTransform.position.y);
                        PatternManager.GetInstance().SummonPattern(SummonReleaseColumn, pos, _speed);
                    } else {
                        Vector3 pos = ctl.transform.position;
                        pos.y = (playerTransform == null ? PARAM_WORKSHOP_SUMMON_OFFSET_Y : PARAM_SUMMON_OFFSET_Y + playerTransform.position.y);
                        PatternManager.GetInstance().SummonPattern(SummonReleaseColumn, pos, _speed);
					}
					yield return new WaitForSeconds (minionProperties.releaseDelay * (1 + (1 - BossController.speedMultiplier)));
				}
			}
			yield return new WaitForSeconds (AfterSummonDelay * (1 + (1 - BossController.speedMultiplier)));
			// This cleanup runs only when the routine reaches its end; stopping it through
			// BreakAction skips it.
			ctl.ToggleAirCollider (false);
			ctl.DeActivateSummonParticle();
			CallEndActionEvent ();
		}
		
		public override void BreakAction ()
		{
			// String-based StopCoroutine stops only routines started under that name on this
			// component.
			StopCoroutine ("DelayBeforeEndEventRoutine");
			StopCoroutine ("DelaySummonMinons");
			StopCoroutine ("DelaySummonFireball");
		}
		
		public void CallEndActionEvent ()
		{
			// With no listener attached, the end is only logged as an error.
			if (OnEndActionEvent != null)
				OnEndActionEvent (this, null);
			else
				LogError ("End Action event on " + this + " is null");
		}
	}
}
