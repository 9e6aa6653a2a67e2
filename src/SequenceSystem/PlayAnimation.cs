/*
 * Waits a set time, then clears the animator and particle state of one boss animation and ends the
 * action. DoAction starts the delay coroutine. It resets the chosen animation only when the boss
 * is shown, then fires the end event either way. BreakAction stops the coroutine, so neither the
 * reset nor the end event happens.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml.Serialization;


namespace SequenceSystem
{
    public class PlayAnimation : BossAction
    {

        public enum BossAnimation
        {
            RaiseHand,
            PunchingGround,
        }


        [Tooltip("The animation that will be played")]
        [Header("Animation setting")]
        public BossAnimation bossAnimation;

        [Tooltip("Duration that animation will be played in seconds")]
        public float animationDuration;

        public override void StartAction(object sender, EventArgs e)
        {
            BossController.GetInstance().DoAction(this);
        }

        public override void DoAction(EventArgs eventArgs)
        {
            base.StartCoroutine("DelayAfterAnimation", animationDuration);
        }

        public override void BreakAction()
        {
            base.StopCoroutine("DelayAfterAnimation");
        }

        private IEnumerator DelayAfterAnimation(float delay)
        {
            yield return new WaitForSeconds(delay);

            // When the boss is not shown the animator is left as is, but the action still ends.
            if (BossController.isAppeared)
            {
                if (bossAnimation.Equals(BossAnimation.PunchingGround))
                {
                    // PunchingGround sets AnimationState to 1, clears IsPunchDown and hides the
                    // punch particle.
                    BossController.GetInstance().spriteHolder.GetAnimator().SetInteger("AnimationState", 1);
                    BossController.GetInstance().spriteHolder.GetAnimator().SetBool("IsPunchDown", false);

                    BossController.GetInstance().ToggleShowPunchParticle(false);

                }
                else if (bossAnimation.Equals(BossAnimation.RaiseHand))
                {
                    BossController.GetInstance().spriteHolder.GetAnimator().SetBool("UpperBody_RaiseHand", false);

                }
            }

            CallEndActionEvent();
        }


        public void CallEndActionEvent()
        {
            if (OnEndActionEvent == null)
            {
                LogError("End Action event on " + this + " is null");
            }
            else
                OnEndActionEvent.Invoke(this, null);
        }
    }
}
