/*
 * Hands the action to the boss controller and ends it in the same call, so the sequence continues
 * immediately; DoAction and BreakAction do nothing.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

namespace SequenceSystem
{
    public class ShootBulletStop : BossAction
    {
        public struct StartShootArgument
        {
            public GameObject bulletObject;
            public Transform bulletPool;
        }


        public override void StartAction(object sender, EventArgs e)
        {
            BossController.GetInstance().DoAction(this);
            if (OnEndActionEvent == null)
            {
                LogError("On end actionevent is null");
            }
            else
                OnEndActionEvent.Invoke(this, null);
        }

        public override void DoAction(EventArgs eventArgs)
        {
        }

        public override void BreakAction()
        {

        }
    }
}
