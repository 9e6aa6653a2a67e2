/*
 * Moves the boss in a straight line to a waypoint picked at random from an inspector-set list.
 * When the list allows a choice, it avoids the waypoint the boss controller marks as current.
 * StartAction checks the list and hands the action to the boss controller. DoAction, given the
 * boss transform in a MoveToArgrument, picks the node, records it as current and starts the
 * movement coroutine, which ends the action on arrival.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SequenceSystem
{
    public class MoveTo : BossAction
    {
        public float movementThreshold = 0.25f;
        public bool isSmooth;
        /// <summary>
        /// Candidate destinations. An empty array fails when indexed, so at least one entry is
        /// needed.
        /// </summary>
        public Waypoint[] targetNode;

        /// <summary>
        /// Protected so subclasses can use the same argument type. It is packed into one struct for
        /// StartCoroutine by name.
        /// </summary>
        protected struct MoveObjectArgument
        {
            public float speed;
            public Vector3 sourceVector3;
            public Vector3 targetVector3;
            public Transform bossTransform;

            public MoveObjectArgument(
                Transform _bossTransform,
                Vector3 _sourceVector3,
                Vector3 _targetVector3,
                float _speed
               )
            {
                speed = _speed;
                sourceVector3 = _sourceVector3;
                targetVector3 = _targetVector3;
                bossTransform = _bossTransform;
            }
        }

        public override void StartAction(object sender, EventArgs e)
        {
            if (targetNode == null)
            {
                LogError("Target node is null");
                return;
            }
            BossController.GetInstance().DoAction(this);
        }

        public override void DoAction(EventArgs eventArgs)
        {
            if (targetNode == null)
            {
                LogError("Target node is null");
                return;
            }
            Transform bossTransform = (eventArgs as MoveToArgrument).bossTransform;

            // This table differs from MoveCircle's: Medium 2, VeryFast 3.5, YOLO 6. An unmatched
            // value leaves 0 and the boss does not move.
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

            BossController bossController = BossController.GetInstance();

            // The int overload of Range excludes the upper bound, so every index it returns is
            // valid.
            int nodeIndex = UnityEngine.Random.Range(0, targetNode.Length);
            // With one node a repeat is kept; otherwise a repeat shifts to a neighbour. Example:
            // for [A,B,C] with B current, a pick of 1 becomes 0 (A) and a pick of 0 becomes 1. A
            // duplicate entry in the list can still land on the same node.
            if (bossController.curretNode.Equals(targetNode[nodeIndex]) && targetNode.Length != 1)
            {
                //choose another node if random generates the same node.
                if (nodeIndex == 0)
                {
                    ++nodeIndex;
                }
                else
                {
                    --nodeIndex;
                }

            }

            Transform targetTransform = WaypointManager.instance.GetNode(this.targetNode[nodeIndex]);
            Vector3 distance = targetTransform.position - bossTransform.position;
            // Recorded before the move starts, so the controller already sees the new node while
            // the boss travels; RushTo measures its return height from it.
            bossController.curretNode = this.targetNode[nodeIndex];


            // The source is the current local position, and the target is that position plus the
            // world offset to the node.
            base.StartCoroutine("MoveToCoroutine", new MoveObjectArgument(
                 bossTransform,
                 bossTransform.localPosition,
                 bossTransform.localPosition + distance,
                 speed));
        }

        public override void BreakAction()
        {
            base.StopCoroutine("MoveToCoroutine");
        }

        public class MoveToArgrument : EventArgs
        {
            public Transform bossTransform;

            public MoveToArgrument(Transform _bossTransform)
            {
                bossTransform = _bossTransform;
            }
        }

        private IEnumerator MoveToCoroutine(MoveObjectArgument _moveObjectArgument)
        {

            float speed = _moveObjectArgument.speed;
            Vector3 sourceVector3 = _moveObjectArgument.sourceVector3;
            Vector3 targetVector3 = _moveObjectArgument.targetVector3;
            Transform bossTransform = _moveObjectArgument.bossTransform;
            Vector3 _velocity = Vector3.zero;


            BossController bossController = BossController.GetInstance();
            Transform shadow = bossController.GetShadowTransform();
            // Resets the shadow scale to one at the start of every move.
            shadow.localScale = Vector3.one;

            while (true)
            {
                // The step scales with BossController.speedMultiplier, e.g. Fast 2.5 × 0.8 × 0.02
                // s gives 0.04 units per frame with MoveTowards.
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


                // The arrival test runs even while paused and compares local positions against
                // movementThreshold.
                if (Vector3.Distance(bossTransform.localPosition,
                     targetVector3) <= movementThreshold)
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
