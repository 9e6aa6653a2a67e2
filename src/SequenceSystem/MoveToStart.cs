/*
 * Gives MoveTo a private movement coroutine of the same name. It moves toward the target the same
 * way, but never checks the game's pause flag and leaves the shadow scale untouched. Target
 * picking, speeds and the end event work as in MoveTo.
 */
using UnityEngine;
using System.Collections;
using System;

namespace SequenceSystem
{
    public class MoveToStart : MoveTo
    {

        private IEnumerator MoveToCoroutine(MoveObjectArgument _moveObjectArgument)
        {

            float speed = _moveObjectArgument.speed;
            Vector3 sourceVector3 = _moveObjectArgument.sourceVector3;
            Vector3 targetVector3 = _moveObjectArgument.targetVector3;
            Transform bossTransform = _moveObjectArgument.bossTransform;
            Vector3 _velocity = Vector3.zero;

            while (true)
            {
                // With no pause check, both the step and the arrival test run every frame, so the
                // boss keeps moving while the game is paused.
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

                if (Vector3.Distance(bossTransform.localPosition,
                     targetVector3) <= movementThreshold)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }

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
