/*
 * Moves the boss first to waypoint A2, then around a loop of four legs (B1, C2, B3, back to A2),
 * and ends the action when the last leg is reached. DoAction turns the two ActionSpeed settings
 * into speeds and starts the approach coroutine. When the approach arrives, it starts the loop
 * coroutine itself, so control passes between two named coroutines and BreakAction must stop both.
 * Each loop leg moves one axis linearly and eases the other with a cubic curve, and the axes swap
 * every leg. DoAction resets the shared index currentTarget and the loop advances it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml.Serialization;

namespace SequenceSystem
{
    public class MoveCircle : BossAction
    {
        /// <summary>
        /// Distance at which a target counts as reached. The approach tests it on local positions
        /// and the loop legs test it on world x and y.
        /// </summary>
        public float movementThreshold = 0.25f;
        /// <summary>
        /// Speed setting for the approach to A2; actionSpeed sets the walking speed of the loop
        /// legs instead.
        /// </summary>
        public ActionSpeed moveBackActionSpeed;
        public bool isSmooth;
        /// <summary>
        /// Loop nodes in travel order. The array is built in Start, so until Start runs DoAction
        /// logs an error and does nothing.
        /// </summary>
        private Transform[] targetNode;
        /// <summary>
        /// Index of the loop leg in progress. Even legs ease y and odd legs ease x.
        /// </summary>
        private int currentTarget;

        private void Start()
        {
            targetNode = new Transform[]{
            WaypointManager.instance.GetNode(Waypoint.B1),
            WaypointManager.instance.GetNode(Waypoint.C2),
            WaypointManager.instance.GetNode(Waypoint.B3),
            WaypointManager.instance.GetNode(Waypoint.A2),
         };
        }

        public override void StartAction(object sender, EventArgs e)
        {
            BossController.GetInstance().DoAction(this);
        }

        public override void DoAction(EventArgs eventArgs)
        {
            if (targetNode == null)
            {
                LogError("Target node is null");
                return;
            }

            // Restarts the loop from B1 on every run, because a broken or finished run leaves the
            // index elsewhere.
            currentTarget = 0;
            // The as-cast needs eventArgs to be MoveCircle's own MoveToArgrument. Any other type
            // yields null and the field access then throws.
            Transform bossTransform = (eventArgs as MoveToArgrument).bossTransform;

            // Maps actionSpeed to the walking speed of the loop, for example Medium gives 1.75
            // units per second. A value that matches no branch leaves 0.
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
                speed = 1.75f;
            }
            else if (actionSpeed.Equals(ActionSpeed.Fast))
            {
                speed = 2f;
            }
            else if (actionSpeed.Equals(ActionSpeed.VeryFast))
            {
                speed = 2.25f;
            }
            else if (actionSpeed.Equals(ActionSpeed.FuckingFast))
            {
                speed = 2.5f;
            }
            else if (actionSpeed.Equals(ActionSpeed.YOLO))
            {
                speed = 5f;
            }

            // Same table for the approach to A2. At 0 the approach makes no progress unless the
            // boss is already within movementThreshold.
            float backwardSpeed = 0;
            if (moveBackActionSpeed.Equals(ActionSpeed.VerySlow))
            {
                backwardSpeed = 1f;
            }
            else if (moveBackActionSpeed.Equals(ActionSpeed.Slow))
            {
                backwardSpeed = 1.50f;
            }
            else if (moveBackActionSpeed.Equals(ActionSpeed.Medium))
            {
                backwardSpeed = 1.75f;
            }
            else if (moveBackActionSpeed.Equals(ActionSpeed.Fast))
            {
                backwardSpeed = 2f;
            }
            else if (moveBackActionSpeed.Equals(ActionSpeed.VeryFast))
            {
                backwardSpeed = 2.25f;
            }
            else if (moveBackActionSpeed.Equals(ActionSpeed.FuckingFast))
            {
                backwardSpeed = 2.5f;
            }
            else if (moveBackActionSpeed.Equals(ActionSpeed.YOLO))
            {
                backwardSpeed = 5f;
            }

            // World offset to A2, added to localPosition so the approach target is in the local
            // space the coroutines write to.
            Vector3 distance = WaypointManager.instance.GetNode(Waypoint.A2).position - bossTransform.position;

            // Mind the argument order: backwardSpeed becomes the approach speed and speed becomes
            // the walking speed handed on to the loop.
            base.StartCoroutine("MoveObjectToA2", new MoveToA2Argrument(
                 bossTransform,
                bossTransform.localPosition + distance,
                 backwardSpeed,
                speed));
        }

        /// <summary>
        /// Both names are stopped because the approach coroutine hands over to the loop coroutine,
        /// and either one may be the one running.
        /// </summary>
        public override void BreakAction()
        {
            base.StopCoroutine("MoveObjectToA2");
            base.StopCoroutine("MoveObject");
        }

        /// <summary>
        /// Carries the transform that DoAction moves. It is a separate type from the same-named
        /// classes in MoveTo and RushTo.
        /// </summary>
        public class MoveToArgrument : EventArgs
        {
            public Transform bossTransform;

            public MoveToArgrument(Transform _bossTransform)
            {
                bossTransform = _bossTransform;
            }
        }

        /// <summary>
        /// Packs the approach target and both speeds into one value, because StartCoroutine by name
        /// passes a single argument.
        /// </summary>
        private struct MoveToA2Argrument
        {
            public float speed;
            public float walkingSpeed;
            public Vector3 targetVector3;
            public Transform bossTransform;
            public MoveToA2Argrument(
                Transform _bossTransform,
                Vector3 _targetVector3,
                float _speed
                , float _walkingSpeed)
            {
                speed = _speed;
                walkingSpeed = _walkingSpeed;
                targetVector3 = _targetVector3;
                bossTransform = _bossTransform;
            }
        }

        private IEnumerator MoveObjectToA2(MoveToA2Argrument _moveToA2Argrument)
        {

            float speed = _moveToA2Argrument.speed;
            float walkingSpeed = _moveToA2Argrument.walkingSpeed;
            Vector3 targetVector3 = _moveToA2Argrument.targetVector3;
            Transform bossTransform = _moveToA2Argrument.bossTransform;
            Vector3 _velocity = Vector3.zero;
            // The step applies only while not paused, but the arrival test runs every frame, so a
            // paused boss already inside the threshold still hands over.
            while (true)
            {
                if (!GamePlayMapManager.GAME_PAUSED)
                {
                    if (isSmooth)
                    {
                        // Lerp covers a fraction speed*deltaTime of the remaining gap and slows as
                        // it nears. MoveTowards moves a fixed speed*deltaTime, e.g. 2 × 0.02 =
                        // 0.04 units per frame.
                        bossTransform.localPosition = Vector3.Lerp(
                         bossTransform.localPosition,
                         targetVector3,
                         speed * Time.deltaTime);
                    }
                    else
                    {
                        bossTransform.localPosition = Vector3.MoveTowards(
                          bossTransform.localPosition,
                          targetVector3,
                          speed * Time.deltaTime);
                    }

                }


                if (Vector3.Distance(bossTransform.localPosition,
                     targetVector3) <= movementThreshold)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }

            // Starts the loop from here, so its first leg begins wherever the approach stopped,
            // within movementThreshold of A2.
            base.StartCoroutine("MoveObject", new MoveCircleArgrument(
               bossTransform,
               walkingSpeed));

        }

        private struct MoveCircleArgrument
        {
            public float speed;
            public Transform bossTransform;

            public MoveCircleArgrument(
                Transform _bossTransform,
                float _speed)
            {
                speed = _speed;
                bossTransform = _bossTransform;
            }
        }

        private IEnumerator MoveObject(MoveCircleArgrument _moveCircleArgrument)
        {
            float speed = _moveCircleArgrument.speed;
            Transform bossTransform = _moveCircleArgrument.bossTransform;
            Vector3 _velocity = Vector3.zero;

            // Leg set-up. The eased axis starts from its current local value, and progress is
            // measured from the linear axis's current local value. Both spans come from the world
            // positions of the boss and the leg's node.
            bool isEven = (currentTarget % 2) == 0;
            float _startCubic = isEven ? bossTransform.localPosition.y : bossTransform.localPosition.x;
            float _cubicProgress = isEven ? bossTransform.localPosition.x : bossTransform.localPosition.y;
            float _cubicDistance = GetCubicDistance(bossTransform.position, targetNode[currentTarget].position, isEven);
            float _cubicMaxProgress = GetCubicMaxProgress(bossTransform.position, targetNode[currentTarget].position, isEven);

            while (true)
            {
                if (!GamePlayMapManager.GAME_PAUSED)
                {
                    float _deltaTime = Time.deltaTime;
                    // In the parent's space, as the other moves do, so the curve holds while the parent runs on.
                    Vector3 _bossCachePosition = bossTransform.localPosition;
                    Vector3 _targetCachePosition = bossTransform.localPosition + (targetNode[currentTarget].position - bossTransform.position);
                    if (isEven)
                    {

                        // Even legs take the x/y step from Vector2.MoveTowards and pass the eased
                        // value through WithY. Example, a leg from (0,0) to (4,2): progress is |x
                        // - 0|, span 4, distance 2. At x = 2, t = 0.5 and y = 2 × 0.125 = 0.25; at
                        // x = 4, y = 2. So y stays low and rises late.
                        bossTransform.localPosition = Vector2.MoveTowards(_bossCachePosition,
                            _targetCachePosition,
                            speed * _deltaTime
                        ).WithY(EaseInCubic(_startCubic,
                            _cubicDistance,
                            Mathf.Abs(_bossCachePosition.x - _cubicProgress),
                            _cubicMaxProgress));
                    }
                    else
                    {
                        // Odd legs swap roles: y is the linear axis and x is eased, with progress
                        // measured as the change in y since the leg began.
                        bossTransform.localPosition = Vector2.MoveTowards(_bossCachePosition,
                            _targetCachePosition,
                            speed * _deltaTime
                        ).WithX(EaseInCubic(_startCubic,
                            _cubicDistance,
                            Mathf.Abs(_bossCachePosition.y - _cubicProgress),
                            _cubicMaxProgress));
                    }

                    // Arrival is tested on world x and y only, inside the pause check, so no leg
                    // advances while paused.
                    if (Vector2.Distance(bossTransform.position, targetNode[currentTarget].position) <= movementThreshold)
                    {
                        // The last entry ends the loop; with four nodes that is index 3, A2.
                        if (currentTarget == targetNode.Length - 1)
                        {
                            break;
                        }
                        else
                        {
                            // Recomputes the new leg from the boss's actual position rather than
                            // the node just reached, so any offset within the threshold carries
                            // into the next curve.
                            isEven = (++currentTarget % 2) == 0;
                            _cubicDistance = GetCubicDistance(bossTransform.position, targetNode[currentTarget].position, isEven);
                            _cubicMaxProgress = GetCubicMaxProgress(bossTransform.position, targetNode[currentTarget].position, isEven);
                            _cubicProgress = isEven ? bossTransform.localPosition.x : bossTransform.localPosition.y;
                            _startCubic = isEven ? bossTransform.localPosition.y : bossTransform.localPosition.x;
                        }
                    }
                }
                yield return new WaitForEndOfFrame();
            }

            // Without a listener the error is logged and the sequence receives no end signal.
            if (OnEndActionEvent == null)
            {
                LogError("End Action event on " + this + " is null");
                yield return null;
            }
            else
                OnEndActionEvent.Invoke(this, null);

        }

        /// <summary>
        /// Signed span of the eased axis (y on even legs, x on odd). Its sign decides whether the
        /// curve rises or falls.
        /// </summary>
        private float GetCubicDistance(Vector3 _start, Vector3 _target, bool _isEven)
        {
            return (_isEven ? _target.y - _start.y : _target.x - _start.x);
        }

        /// <summary>
        /// Unsigned span of the linear axis, used as the duration so eased progress reaches 1
        /// exactly when that axis arrives.
        /// </summary>
        private float GetCubicMaxProgress(Vector3 _start, Vector3 _target, bool _isEven)
        {
            return (_isEven ? Mathf.Abs(_target.x - _start.x) : Mathf.Abs(_target.y - _start.y));
        }

        /// <summary>
        /// Cubic ease-in with progress clamped at 1. At half progress it returns start + distance ×
        /// 0.125.
        /// </summary>
        float EaseInCubic(float _start, float _distance, float _elapsedTime, float _duration)
        {
            _elapsedTime = (_elapsedTime > _duration) ? 1f : (_elapsedTime / _duration);
            return _distance * _elapsedTime * _elapsedTime * _elapsedTime + _start;
        }

        /// <summary>
        /// Cubic ease-out: shifting t down by one before cubing gives start + distance × 0.875 at
        /// half progress.
        /// </summary>
        float EaseOutCubic(float _start, float _distance, float _elapsedTime, float _duration)
        {
            _elapsedTime = (_elapsedTime > _duration) ? 1f : (_elapsedTime / _duration);
            _elapsedTime--;
            return _distance * (_elapsedTime * _elapsedTime * _elapsedTime + 1) + _start;
        }
    }
}
