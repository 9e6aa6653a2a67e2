/*
 * Makes the boss wind up, rush vertically to waypoint I1, slide to the height of F1, rest, and
 * walk back to the height of its current waypoint. StartAction looks up I1 and F1 and hands the
 * action to the boss controller. DoAction turns those and the current node into three local
 * targets that differ only in y, then starts one coroutine that runs every phase in order. The
 * controller's isRushing flag covers the rush and the slide, and speedMultiplier both speeds the
 * rush and stretches the waits.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SequenceSystem
{
    public class RushTo : BossAction
    {
        public float movementThreshold = 0.25f;
        public float delayBeforeRushing = 2f;
        public float delayAfterRushing = 1f;
        /// <summary>
        /// Seconds the bounce slide takes. It divides the per-frame step, so 0.5 makes the slide
        /// twice as fast.
        /// </summary>
        public float movingBackDuration = 1f;
        /// <summary>
        /// Speed setting for the walk back, with its own table and no speedMultiplier scaling.
        /// </summary>
        public ActionSpeed backwardSpeed;
        public bool isSmooth;

        /// <summary>
        /// Looked up in every StartAction, so DoAction relies on StartAction having run first.
        /// </summary>
        private Transform targetNode;
        private Transform targetBounceNode;

        private float bounceSpeed = 2;

        public class MoveToArgrument : EventArgs
        {
            public Transform bossTransform;
            public MoveToArgrument(Transform _bossTransform)
            {
                bossTransform = _bossTransform;
            }
        }

        private struct MoveObjectArgument
        {
            public float speed;
            public Vector3 sourceVector3;
            public Vector3 targetVector3;
            public Vector3 targetBounceVector3;
            public Transform bossTransform;

            public MoveObjectArgument(
                Transform _bossTransform,
                Vector3 _sourceVector3,
                Vector3 _targetVector3,
                Vector3 _targetBounceVector3,
                float _speed
               )
            {
                speed = _speed;
                sourceVector3 = _sourceVector3;
                targetVector3 = _targetVector3;
                targetBounceVector3 = _targetBounceVector3;
                bossTransform = _bossTransform;
            }
        }

        public override void StartAction(object sender, EventArgs e)
        {
            targetNode = WaypointManager.instance.GetNode(Waypoint.I1);
            targetBounceNode = WaypointManager.instance.GetNode(Waypoint.F1);
            BossController.GetInstance().DoAction(this);
        }

        public override void DoAction(EventArgs eventArgs)
        {
            Transform bossTransform = (eventArgs as MoveToArgrument).bossTransform;

            float speed = 0;
            if (actionSpeed.Equals(ActionSpeed.VerySlow))
            {
                speed = 1f;
            }
            else if (actionSpeed.Equals(ActionSpeed.Slow))
            {
                speed = 1.50f;
            }
            else if (actionSpeed.Equals(ActionSpeed.Medium))
            {
                speed = 2f;
            }
            else if (actionSpeed.Equals(ActionSpeed.Fast))
            {
                speed = 2.5f;
            }
            else if (actionSpeed.Equals(ActionSpeed.VeryFast))
            {
                speed = 3.5f;
            }
            else if (actionSpeed.Equals(ActionSpeed.FuckingFast))
            {
                speed = 5f;
            }
            else if (actionSpeed.Equals(ActionSpeed.YOLO))
            {
                speed = 6f;
            }

            // Rush speed is the table value times 5, so Fast gives 12.5 units per second before
            // speedMultiplier.
            speed *= 5f;

            // The height offset to the current node sets the return point; the rush and bounce
            // points use the heights of I1 and F1.
            Vector3 distanceForTargetToHid = WaypointManager.instance.GetNode(BossController.GetInstance().curretNode).position - bossTransform.position;
            Vector3 distance = targetNode.position - bossTransform.position;

            Vector3 bouceDistance = targetBounceNode.position - bossTransform.position;
            // Each target keeps the boss's present local x and z and adds only the y of the world
            // offset, so every phase moves vertically.
            base.StartCoroutine("MoveToCoroutine", new MoveObjectArgument(
                 bossTransform,
                 bossTransform.localPosition + new Vector3(0, distanceForTargetToHid.y, 0),
                 bossTransform.localPosition + new Vector3(0, distance.y, 0),
                 bossTransform.localPosition + new Vector3(0, bouceDistance.y, 0),
                 speed));

        }

        public override void BreakAction()
        {
            base.StopCoroutine("MoveToCoroutine");
        }

        private IEnumerator MoveToCoroutine(MoveObjectArgument _moveObjectArgument)
        {
            BossController bossController = BossController.GetInstance();
            bossController.ChangeAnimationState(SpriteHolder.AnimationState.Rush);
            // The wind-up grows as speedMultiplier falls. With delay 2 and multiplier 0.75 it
            // lasts 2 × 1.25 = 2.5 s; at 1 it is 2 s, and above 1 it is shorter. WaitForSeconds
            // does not check the pause flag.
            yield return new WaitForSeconds(delayBeforeRushing * (1f + (1f - BossController.speedMultiplier)));
            float speed = _moveObjectArgument.speed;
            Vector3 sourceVector3 = _moveObjectArgument.sourceVector3;
            Vector3 targetVector3 = _moveObjectArgument.targetVector3;
            Vector3 targetBounceVector3 = _moveObjectArgument.targetBounceVector3;
            Transform bossTransform = _moveObjectArgument.bossTransform;
            // Set only after the wind-up and cleared once the slide ends.
            BossController.GetInstance().isRushing = true;
            while (true)
            {
                if (!GamePlayMapManager.GAME_PAUSED)
                {
                    if (isSmooth)
                    {
                        bossTransform.localPosition = Vector3.Lerp(
                         bossTransform.localPosition,
                         targetVector3,
                         speed * Time.deltaTime * BossController.speedMultiplier);
                    }
                    else
                    {
                        bossTransform.localPosition = Vector3.MoveTowards(
                          bossTransform.localPosition,
                          targetVector3,
                          speed * Time.deltaTime * BossController.speedMultiplier);
                    }
                }
                // The arrival test runs every frame, paused or not, on local positions.
                if (Vector3.Distance(bossTransform.localPosition,
                     targetVector3) <= movementThreshold)
                {
                    break;
                }

                yield return new WaitForEndOfFrame();

            }
            // Arrival effects fire once, before the animation switches to AfterRush.
            bossController.ShowPunchParticle(true, true);
            bossController.BreakingSlow(false);
            bossController.ChangeAnimationState(SpriteHolder.AnimationState.AfterRush);
            bossController.ChangeAnimatioTrigger(SpriteHolder.AnimationState.AfterRush);
            float delayTime = 0f;
            Vector3 startPosition = bossTransform.localPosition;
            // Linear slide from the arrival point toward the bounce point over movingBackDuration
            // seconds. With 1 s and 0.02 s frames, delayTime grows 0.02 per frame, about 50
            // frames. The loop exits once delayTime passes 1, so the last position written is the
            // one for the last value at or below 1.
            while (delayTime <= 1f)
            {
                if (!GamePlayMapManager.GAME_PAUSED)
                {
                    bossTransform.localPosition = startPosition + (delayTime * (targetBounceVector3 - startPosition));
                    delayTime += Time.deltaTime / movingBackDuration;
                }
                yield return new WaitForEndOfFrame();
            }
            bossController.ChangeAnimationState(SpriteHolder.AnimationState.Idle);
            BossController.GetInstance().isRushing = false;
            // Rest after the slide, scaled the same way as the wind-up.
            yield return new WaitForSeconds(delayAfterRushing * (1f + (1f - BossController.speedMultiplier)));
            targetVector3 =  targetVector3 - new Vector3(0,targetVector3.y,0);
            // An unmatched backwardSpeed leaves speed at the rush value computed in DoAction.
            if (backwardSpeed.Equals(ActionSpeed.VerySlow))
            {
                speed = 1f;
            }
            else if (backwardSpeed.Equals(ActionSpeed.Slow))
            {
                speed = 1.50f;
            }
            else if (backwardSpeed.Equals(ActionSpeed.Medium))
            {
                speed = 2f;
            }
            else if (backwardSpeed.Equals(ActionSpeed.Fast))
            {
                speed = 2.5f;
            }
            else if (backwardSpeed.Equals(ActionSpeed.VeryFast))
            {
                speed = 3f;
            }
            else if (backwardSpeed.Equals(ActionSpeed.FuckingFast))
            {
                speed = 3.5f;
            }
            else if (backwardSpeed.Equals(ActionSpeed.YOLO))
            {
                speed = 5f;
            }


            // Walks back to sourceVector3, the height of the node that was current when DoAction
            // ran. This phase ignores speedMultiplier.
            while (true)
            {
                if (!GamePlayMapManager.GAME_PAUSED)
                {
                    if (isSmooth)
                    {
                        bossTransform.localPosition = Vector3.Lerp(
                         bossTransform.localPosition,
                         sourceVector3,
                         speed * Time.deltaTime);
                    }
                    else
                    {
                        bossTransform.localPosition = Vector3.MoveTowards(
                          bossTransform.localPosition,
                          sourceVector3,
                          speed * Time.deltaTime);
                    }
                }


                if (Vector3.Distance(bossTransform.localPosition,
                     sourceVector3) <= movementThreshold)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }

            // Without a listener the error is logged and no end event is sent.
            if (OnEndActionEvent == null)
            {
                LogError("End Action event on " + this + " is null");
                yield return null;
            }
            else
                OnEndActionEvent.Invoke(this, null);
        }
    }
}
