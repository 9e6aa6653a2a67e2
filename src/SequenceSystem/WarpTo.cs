/*
 * Boss action that teleports the boss to a random waypoint from targetNode. StartAction hands
 * itself to BossController.DoAction, and DoAction expects its arguments to be a WarpToArgrument
 * carrying the boss. DoAction picks the node, records it as the boss's current node and starts
 * WarpToCoroutine. The coroutine fades the boss and barrier out, moves the boss, waits, fades them
 * back in, restores the collider and raises OnEndActionEvent so the owning Sequence continues, and
 * BreakAction stops it by name.
 */
using UnityEngine;
using System.Collections;

namespace SequenceSystem
{
	public class WarpTo : BossAction {

        public class WarpToArgrument : System.EventArgs
        {
            public BossController bossController;

            public WarpToArgrument(BossController _bossController)
            {
                bossController = _bossController;
            }
        }

		public Waypoint[] targetNode;
		/// <summary>
		/// Seconds per fade: each frame adds deltaTime / animationDuration to a 0-to-1 timer, so
		/// 0.5 gives a half-second fade out and another in.
		/// </summary>
		public float animationDuration = 0.5f;
        /// <summary>
        /// Seconds the boss stays hidden at its new position before fading back in.
        /// </summary>
        public float warpDelay = 0.5f;

		public override void StartAction (object sender, System.EventArgs e)
		{
			if (targetNode == null) {
				LogError ("Target node is null");
				return;
			}
                
            BossController.GetInstance().DoAction(this);
		}

		public override void DoAction (System.EventArgs eventArgs)
		{
			if (targetNode == null) {
				LogError ("Target node is null");
				return;
			}

			WarpToArgrument warpToArg = eventArgs as WarpToArgrument;

			// The speed sets the wait after the fade-in, passed on as delayAfterWarp: Medium waits
			// 2 seconds, YOLO 0.01, and a speed not listed waits 0.
			float timeDivide = 0;
			if (actionSpeed.Equals (ActionSpeed.VerySlow)) {
				timeDivide = 2.5f;
			} else if (actionSpeed.Equals (ActionSpeed.Slow)) {
				timeDivide = 2.25f;
			} else if (actionSpeed.Equals (ActionSpeed.Medium)) {
				timeDivide = 2;
			} else if (actionSpeed.Equals (ActionSpeed.Fast)) {
				timeDivide = 1.75f;
			} else if (actionSpeed.Equals (ActionSpeed.VeryFast)) {
				timeDivide = 1.5f;
			} else if (actionSpeed.Equals (ActionSpeed.FuckingFast)) {
				timeDivide = 1f;
			} else if(actionSpeed.Equals(ActionSpeed.YOLO)) {
				timeDivide = 0.01f;
			}
                
			BossController bossController = BossController.GetInstance();

			// The integer overload excludes the upper bound, so every element can be picked.
			int randomIndex = Random.Range(0, targetNode.Length);

			// With more than one target, a pick equal to the current node moves to a neighbouring
			// index: targets A1, B2, C3 with the boss on B2 and a pick of 1 give index 0, A1.
			if (bossController.curretNode.Equals(targetNode[randomIndex]) && targetNode.Length != 1)
			{
				if (randomIndex == 0) {
					randomIndex += 1;
				} else {
					randomIndex -= 1;
				}
			}

            Transform targetTransform = WaypointManager.instance.GetNode (targetNode [randomIndex]);

            // A world-space difference, added to the local position in the coroutine argument.
            Vector3 offsetPosition = targetTransform.position - warpToArg.bossController.GetTransform().position;

            // Recorded before the move, so the next warp already avoids this node.
            bossController.curretNode = targetNode [randomIndex];

            // Started by name with a single argument so the string form of StopCoroutine in
            // BreakAction can stop it.
            StartCoroutine("WarpToCoroutine", new WarpObjectArgument(warpToArg.bossController,warpToArg.bossController.GetTransform().localPosition + offsetPosition,timeDivide));
		}

        public override void BreakAction ()
        {
            // Stopping this way does not raise OnEndActionEvent.
            StopCoroutine("WarpToCoroutine");
        }

        private struct WarpObjectArgument
        {
            public BossController bossController;
            public Vector3 targetVector3;
            public float delayAfterWarp;

            public WarpObjectArgument(BossController _bossController, Vector3 _targetVector3, float _delayAfterWarp)
            {
                targetVector3 = _targetVector3;
                bossController = _bossController;
                delayAfterWarp = _delayAfterWarp;
            }
        }

        const float PARAM_DELAY_BEFORE_SHOW_PARTICLE = 0.3f;
        private IEnumerator WarpToCoroutine(WarpObjectArgument _WarpObjectArgument) {
            _WarpObjectArgument.bossController.ChangeAnimationState(SpriteHolder.AnimationState.Teleport);
            _WarpObjectArgument.bossController.ChangeAnimatioTrigger(SpriteHolder.AnimationState.Teleport);

            Transform shadowTransform = BossController.GetInstance().GetShadowTransform();
            shadowTransform.gameObject.SetActive(false);

            _WarpObjectArgument.bossController._hpBar.FadeOutHPBar(animationDuration - 0.2f);

            // Animation, shadow and HP bar change first; after this delay the collider goes off
            // and the particles start.
            yield return new WaitForSeconds(PARAM_DELAY_BEFORE_SHOW_PARTICLE);

            _WarpObjectArgument.bossController.isWarping = true;
            _WarpObjectArgument.bossController.DisableCollider();
            _WarpObjectArgument.bossController.ShowTeleportParticle();

            float timer = 0;

            _WarpObjectArgument.bossController.spriteHolder.SetShader(_WarpObjectArgument.bossController.sh_unlitAlpha);

            Color defaultColor = _WarpObjectArgument.bossController.spriteHolder.GetAllMeshColor();
            Color barrierColor = BarrierController.GetInstance().GetBarrierColor();
            Color fadedColor = new Color(defaultColor.r, defaultColor.g, defaultColor.b, 0f);
            Color fadedBarrierColor = new Color(barrierColor.r, barrierColor.g, barrierColor.b, 0f);

			// Each frame re-reads the current colors and lerps them toward alpha 0 by timer, so
			// the fade builds on the previous frame's result; it ends once timer passes 1.
			while (timer <= 1f) {
                _WarpObjectArgument.bossController.spriteHolder.SetShader(_WarpObjectArgument.bossController.sh_unlitAlpha);

                defaultColor = _WarpObjectArgument.bossController.spriteHolder.GetAllMeshColor();
                barrierColor = BarrierController.GetInstance().GetBarrierColor();
                fadedBarrierColor = new Color(barrierColor.r, barrierColor.g, barrierColor.b, 0f);
                fadedColor = new Color(defaultColor.r, defaultColor.g, defaultColor.b, 0f);

                _WarpObjectArgument.bossController.spriteHolder.ChangeSpriteColor(Color.Lerp(defaultColor, fadedColor, timer));
                BarrierController.GetInstance().ChangeSpriteColor(Color.Lerp(barrierColor, fadedBarrierColor, timer));
				timer += Time.deltaTime / animationDuration;
				yield return new WaitForEndOfFrame ();
			}
            
            // Moved only after the fade-out finishes.
            _WarpObjectArgument.bossController.GetTransform().localPosition = _WarpObjectArgument.targetVector3;

            yield return new WaitForSeconds(warpDelay);

            _WarpObjectArgument.bossController.ShowPunchParticle(false);

            _WarpObjectArgument.bossController.ChangeAnimationState(SpriteHolder.AnimationState.Idle);

            _WarpObjectArgument.bossController._hpBar.FadeInHPBar(animationDuration);

			MasterAudio.PlaySound("SFX-Teleport Out");

            shadowTransform.gameObject.SetActive(true);
            timer = 0;
			// The fade-in mirrors the fade-out, lerping toward alpha 1.
			while (timer <= 1f) {
                _WarpObjectArgument.bossController.spriteHolder.SetShader(_WarpObjectArgument.bossController.sh_unlitAlpha);

                defaultColor = _WarpObjectArgument.bossController.spriteHolder.GetAllMeshColor();
                barrierColor = BarrierController.GetInstance().GetBarrierColor();
                fadedBarrierColor = new Color(barrierColor.r, barrierColor.g, barrierColor.b, 1f);
                fadedColor = new Color(defaultColor.r, defaultColor.g, defaultColor.b, 1f);

                _WarpObjectArgument.bossController.spriteHolder.ChangeSpriteColor(Color.Lerp(defaultColor, fadedColor, timer));
                BarrierController.GetInstance().ChangeSpriteColor(Color.Lerp(barrierColor, fadedBarrierColor, timer));
				timer += Time.deltaTime / animationDuration;
				yield return new WaitForEndOfFrame ();
			}

            yield return new WaitForSeconds(_WarpObjectArgument.delayAfterWarp);

            _WarpObjectArgument.bossController.isWarping = false;
            _WarpObjectArgument.bossController.EnableCollider();

            // Raising the end event lets the owning Sequence start its next action; with no
            // subscriber it only logs.
            if (OnEndActionEvent == null) {
                LogError ("End Action event on " + this + " is null");
                yield return null;
            } else {
                OnEndActionEvent(this, null);
            }
		}
	}
}
