/*
 * Moves the boss in a hop to a waypoint picked at random from targetNode. StartAction hands the
 * action to the BossController singleton. DoAction picks a destination other than the current node
 * when it can, records it and starts JumpToCoroutine. The coroutine drives the animator, moves
 * boss and shadow along an arc paced by speedMultiplier and waits for the landing animation. After
 * delayAfterLanding it returns the boss to Idle and raises OnEndActionEvent; BreakAction stops
 * both coroutines by name, which is why they are started by string.
 */
using System;
using System.Collections;
using UnityEngine;
namespace SequenceSystem
{
	public class JumpTo : BossAction
	{
		/// <summary>
		/// Arguments DoAction expects: the boss's Animator and Transform.
		/// </summary>
		public class JumpToArgrument : EventArgs
		{
			public Animator animator;
			public Transform bossTransform;
			public JumpToArgrument(Transform _bossTransform, Animator _animator)
			{
				animator = _animator;
				bossTransform = _bossTransform;
			}
		}
		
		/// <summary>
		/// Snapshot of one jump handed to JumpToCoroutine: sourceVector3 and targetVector3 are
		/// local positions, and targetPosition is the destination in world space.
		/// </summary>
		private struct MoveObjectArgument
		{
			public float hopHeight, jumpDuration;
			public Vector3 sourceVector3, targetVector3, targetPosition;
			public Animator animator;
			public Transform bossTransform;
			
			public MoveObjectArgument(Animator _animator, Transform _bossTransform, Vector3 _sourceVector3, Vector3 _targetVector3, Vector3 _targetPosition, float _hopHeight, float _jumpDuration)
			{
				hopHeight = _hopHeight;
				jumpDuration = _jumpDuration;
				
				animator = _animator;
				sourceVector3 = _sourceVector3;
				targetVector3 = _targetVector3;
				targetPosition = _targetPosition;
				bossTransform = _bossTransform;
			}
		}
		
		public bool isAttack;
		public Waypoint[] targetNode;
        /// <summary>
        /// hopHeight is the arc's peak above the straight path, jumpDuration sets the base flight
        /// time in seconds, and delayAfterLanding runs after the landing animation.
        /// </summary>
        public float hopHeight = 1.25f;
        public float jumpDuration = 2;
        public float delayAfterLanding = 1;
        public float movementThreshold = 0.25f;

        public override void StartAction(System.Object sender, System.EventArgs e)
        {
            if (targetNode == null)
            {
                LogError("Target node is null");
                return;
            }
            BossController.GetInstance().DoAction(this);
        }
		public override void DoAction(System.EventArgs eventArgs)
		{
            if (targetNode == null)
            {
                LogError("Target node is null");
                return;
            }
			BossController bossController = BossController.GetInstance();
			// eventArgs must be a JumpToArgrument carrying the animator and boss transform.
			Animator animator = (eventArgs as JumpToArgrument).animator;
			Transform bossTransform = (eventArgs as JumpToArgrument).bossTransform;
			
			// Translates actionSpeed into an offset running from 1 for VerySlow up to 9 for YOLO;
			// any other value leaves 0.
			float moveLandingTimeOffset = 0;
			if(actionSpeed.Equals(ActionSpeed.VerySlow))
				moveLandingTimeOffset = 1f;
			else if(actionSpeed.Equals(ActionSpeed.Slow))
				moveLandingTimeOffset = 1.5f;
			else if(actionSpeed.Equals(ActionSpeed.Medium))
				moveLandingTimeOffset = 1.75f;
			else if(actionSpeed.Equals(ActionSpeed.Fast))
				moveLandingTimeOffset = 2f;
			else if(actionSpeed.Equals(ActionSpeed.VeryFast))
				moveLandingTimeOffset = 2.25f;
			else if(actionSpeed.Equals(ActionSpeed.FuckingFast))
				moveLandingTimeOffset = 2.5f;
			else if(actionSpeed.Equals(ActionSpeed.YOLO))
				moveLandingTimeOffset = 9f;

			// Avoids picking the node the boss stands on: with nodes A, B, C and the boss on B, a
			// roll of 1 becomes 0, and if the boss is on A a roll of 0 becomes 1. A one-node list
			// keeps its only choice.
			int randomIndex = UnityEngine.Random.Range(0, targetNode.Length);
			if(bossController.curretNode.Equals(targetNode[randomIndex]) && targetNode.Length != 1)
			{
				if(randomIndex == 0)
					randomIndex += 1;
				else
					randomIndex -= 1;
			}
			Transform destinationTransform = WaypointManager.instance.GetNode(targetNode[randomIndex]);
			// World-space offset to the destination, added to the local start position to get the
			// local target.
			Vector3 boundingBox = destinationTransform.position - bossTransform.position;
			
			// Recorded before the jump starts, so the next JumpTo already steers away from this
			// node.
			bossController.curretNode = targetNode[randomIndex];
			
			StartCoroutine("JumpToCoroutine", new MoveObjectArgument(animator,
                                                                     bossTransform, bossTransform.localPosition,
                                                                     bossTransform.localPosition + boundingBox,
                                                                     destinationTransform.position,
                                                                     hopHeight, jumpDuration)
                                       );
		}
		
		public override void BreakAction()
		{
			StopCoroutine("JumpToCoroutine");
			StopCoroutine("DelayBeforeEndActionEvent");
		}

		IEnumerator JumpToCoroutine(MoveObjectArgument _moveObjectArgument)
		{
			BossController bossController = BossController.GetInstance();
			Transform shadowTransform = bossController.GetShadowTransform();
			
			if(isAttack)
				bossController.ToggleShowPunchParticle(true);
			
			float hopHeight = 		_moveObjectArgument.hopHeight;
			float jumpDuration = 	_moveObjectArgument.jumpDuration;
			Transform bossTransform =		_moveObjectArgument.bossTransform;
			Vector3 sourceVector3 = 		_moveObjectArgument.sourceVector3;
			Vector3 targetVector3 = 		_moveObjectArgument.targetVector3;
			Animator animator =		_moveObjectArgument.animator;
			
			animator.SetBool("IsPunchDown", isAttack);
			animator.SetTrigger("JumpUp");
			animator.SetInteger("AnimationState", (int)(SpriteHolder.AnimationState.JumpUp));
			
			bossController.ShowShadow(true);
			bossController.ToggleAirCollider(true);
			
			// The shadow moves under the boss's parent during the flight so it slides along the
			// ground path instead of following the arc; it is reattached to the boss after the
			// loop.
			shadowTransform.parent = bossTransform.parent;
			
			Vector3 shadowSourceVector3 = shadowTransform.localPosition;
			Vector3 shadowTargetVector3 = shadowSourceVector3 + (_moveObjectArgument.targetPosition - shadowTransform.position);
			
			float timer = 0;
			bool isJumpDown = false;
			bool isBreakingIce = false;
			
			// timer runs from 0 to 1.2, and the first 0.2 only waits for the ice-breaking slowdown
			// to end. After that, realTimer = timer - 0.2 carries the flight from 0 to 1. Each
			// frame adds deltaTime / jumpDuration * (2 - speedMultiplier), so with jumpDuration 2
			// and speedMultiplier 1 the loop takes about 2.4 s.
			while(timer <= 1.2f)
			{
				yield return new WaitForEndOfFrame();
				// Runs once as timer passes 0.2, then falls through, so the movement starts on the
				// same frame.
				if(timer > 0.2f && !isBreakingIce)
				{
					isBreakingIce = true;
					bossController.BreakingSlow(false);
				}
				else if(!isBreakingIce) // wait for ice breaking to be complete
				{
					timer += Time.deltaTime / jumpDuration * (1 + (1 - BossController.speedMultiplier));
					continue;
				}
				
				// While the game is paused the timer stops advancing, so the jump holds its
				// position.
				if(GamePlayMapManager.GAME_PAUSED == false)
				{
					float realTimer = timer - 0.2f;
					// Sine arc: the height is 0 at both ends and hopHeight at realTimer 0.5, which
					// is 1.25 with the default.
					float height = Mathf.Sin(Mathf.PI * realTimer) * hopHeight;
					bossTransform.localPosition = Vector3.Lerp(sourceVector3, targetVector3, realTimer) + Vector3.up * height;
					
					shadowTransform.localPosition = Vector3.Lerp(shadowSourceVector3, shadowTargetVector3, realTimer);
					// The scale works out to 1 + 1/hopHeight - sin(pi*realTimer). With hopHeight
					// 1.25 it is 1.8 at takeoff, 0.8 at the peak and 1.8 again at landing, so the
					// shadow shrinks while the boss is high.
					shadowTransform.localScale = Vector3.one * ( Mathf.Sin(Mathf.PI * (realTimer + 1)) + 1 + 1 / hopHeight);
					timer += Time.deltaTime / jumpDuration * (1 + (1 - BossController.speedMultiplier)); 
				}
				
				// The landing trigger fires once, when realTimer passes 0.8, ahead of touchdown.
				if(timer > 1 && !isJumpDown)
				{
						isJumpDown = true;
						animator.SetTrigger("JumpDown");
				}
			}
			
			shadowTransform.parent = bossTransform;
			
			shadowTransform.localScale = Vector3.one;
			shadowTransform.localPosition = Vector3.zero;
			
			animator.SetInteger("AnimationState", (int)(isAttack ? (SpriteHolder.AnimationState.PunchDown) : (SpriteHolder.AnimationState.JumpDown)));

			// Waits frame by frame until layer 0 reaches the PunchDown or Idle state; a jump
			// without attack plays the footstep sound on every frame of that wait.
			while(true)
			{
				if(animator.GetCurrentAnimatorStateInfo(0).IsName("PunchDown") ||
					animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
						break;
				if(!isAttack)
					MasterAudio.PlaySound("SFX-Giant Footstep FX");
				yield return 0;
			}
			
			// The air collider stays enabled from takeoff until the landing state has been
			// reached.
			bossController.ToggleAirCollider(false);

			AfterEndJumpDownAnimation();
		}
		
		public void AfterEndJumpDownAnimation()
		{
			StartCoroutine("DelayBeforeEndActionEvent", delayAfterLanding);
		}
		
		/// <summary>
		/// After the delay, returns the boss to Idle, turns off the punch particle shown for
		/// attacks, and ends the action.
		/// </summary>
		IEnumerator DelayBeforeEndActionEvent(float _delay)
		{
			BossController bossController = BossController.GetInstance();
			
			yield return new WaitForSeconds(_delay);
            bossController.ChangeAnimationState(SpriteHolder.AnimationState.Idle);
            bossController.ToggleShowPunchParticle(false);
			CallEndActionEvent();
		}
		
		/// <summary>
		/// Logs an error instead of raising the event when no listener is attached.
		/// </summary>
		public void CallEndActionEvent()
		{
			if(OnEndActionEvent == null)
				LogError("End Action event on " + this + " is null");
			else
				OnEndActionEvent(this, null);
		}
	}
}
