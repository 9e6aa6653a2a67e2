/*
 * Sets up a three-direction shot for the boss controller and ends the action once three fired
 * bullets have been counted. StartAction resets the counter, stamps a spawn location and the
 * element onto each of the three bullet properties, and hands the action to the controller.
 * DoAction does nothing; each IterateShootEvent call counts one bullet.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

namespace SequenceSystem
{
    public class ShootBullet : BossAction
    {

        public struct StartShootArgument
        {
            public GameObject bulletObject;
            public Transform bulletPool;
        }

        private const int PARAM_BULLET_COUNT = 3;
        public BossBulletElement bulletElement;
        /// <summary>
        /// Stops the action from ending twice; reset in every StartAction.
        /// </summary>
        bool eventEnded;
        int firedBulletCount;
        public bool isNeedWait;

        public BossController.BulletProperty FrontBulletProperty;
        public BossController.BulletProperty LeftBulletProperty;
        public BossController.BulletProperty RightBulletProperty;

        public float animationSpeed = 1;

        public override void StartAction(object sender, EventArgs e)
        {

            eventEnded = false;
            firedBulletCount = 0;
            FrontBulletProperty.spawnLocation = BossController.BulletSpawnLocation.Front;
            LeftBulletProperty.spawnLocation = BossController.BulletSpawnLocation.Left;
            RightBulletProperty.spawnLocation = BossController.BulletSpawnLocation.Right;

            FrontBulletProperty.bulletElement = bulletElement;
            LeftBulletProperty.bulletElement = bulletElement;
            RightBulletProperty.bulletElement = bulletElement;

            BossController.GetInstance().DoAction(this);


        }

        public override void DoAction(EventArgs eventArgs)
        {
        }

        public bool IterateShootEvent()
        {
            bool eventEnded = false;
            // With a count of 3, the first two calls return false and the third ends the action
            // and returns true. Later calls return false because the flag is already set. This
            // path invokes OnEndActionEvent without a null check.
            if (++firedBulletCount >= PARAM_BULLET_COUNT && !this.eventEnded)
            {
                this.eventEnded = true;

                BossController.GetInstance().ChangeAnimationState(SpriteHolder.AnimationState.Idle);
                OnEndActionEvent.Invoke(this, null);
                eventEnded = true;
            }
            return eventEnded;

        }

        public override void BreakAction()
        {
            BossController.GetInstance().StopPaticleShootingSetup();
        }
    }
}
