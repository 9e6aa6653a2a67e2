/*
 * Starts shooting: it assigns spawn locations to the three bullet properties, hands the action to
 * the boss controller, and ends the action at once rather than waiting for bullets. It sets no
 * bullet element, and BreakAction has nothing to stop.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

namespace SequenceSystem
{
    public class ShootBulletStart : BossAction
    {

        public struct StartShootArgument
        {
            public GameObject bulletObject;
            public Transform bulletPool;
        }

        public BossController.BulletProperty FrontBulletProperty;
        public BossController.BulletProperty LeftBulletProperty;
        public BossController.BulletProperty RightBulletProperty;

        public float animationSpeed = 1;

        public override void StartAction(object sender, EventArgs e)
        {

            FrontBulletProperty.spawnLocation = BossController.BulletSpawnLocation.Front;
            LeftBulletProperty.spawnLocation = BossController.BulletSpawnLocation.Left;
            RightBulletProperty.spawnLocation = BossController.BulletSpawnLocation.Right;

            BossController.GetInstance().DoAction(this);


            // Ends straight after the hand-off, so the sequence moves on while the controller
            // carries the shooting.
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
