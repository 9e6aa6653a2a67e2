/*
 * Shows the shooting set-up particle for the chosen bullet movement, waits timeWaitForSeconds,
 * hides it and ends the action. BreakAction hides the particle and stops the wait, so no end event
 * fires on that path.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml.Serialization;

namespace SequenceSystem
{
    public class ShootingSetup : BossAction
    {
        public BossController.BossBulletMovement bulletType;
        public float timeWaitForSeconds;
        public override void StartAction(object sender, EventArgs e)
        {
            BossController.GetInstance().DoAction(this);
        }

        public override void DoAction(EventArgs eventArgs)
        {
            base.StartCoroutine("WaitForIdle");
        }

        public IEnumerator WaitForIdle()
        {
            BossController bossController = BossController.GetInstance();

            bossController.ShowPaticleShootingSetup(bulletType);
            // Waits on scaled time and ignores the game's pause flag.
            yield return new WaitForSeconds(timeWaitForSeconds);

            bossController.StopPaticleShootingSetup();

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

        public override void BreakAction()
        {
            BossController.GetInstance().StopPaticleShootingSetup();
            base.StopCoroutine("WaitForIdle");
        }
    }
}
