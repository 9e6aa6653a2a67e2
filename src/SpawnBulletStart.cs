/*
 * SpawnBullet variant that ends the action as soon as shooting starts, leaving the shots running
 * in the background. StartAction repeats the base setup, and DoAction starts ShootingBullets and
 * raises the end event in the same call. Its ShootingBullets subscribes the same OnShoot handler
 * and rotates the boss for shootingDuration, but afterwards only resets the rotation. The handler
 * therefore stays attached until its finite counts run out or BreakAction removes it.
 */
using UnityEngine;
using System.Collections;
using SequenceSystem;

public class SpawnBulletStart : SpawnBullet {

    public override void StartAction (object sender, System.EventArgs e) {
        frontBulletProperty.spawnLocation = BossController.BulletSpawnLocation.Front;
        leftBulletProperty.spawnLocation = BossController.BulletSpawnLocation.Left;
        rightBulletProperty.spawnLocation = BossController.BulletSpawnLocation.Right;
        bullets = new BossController.AdvanceBulletProperty[] { frontBulletProperty, leftBulletProperty, rightBulletProperty };
        frontBulletProperty.isEndlessShoot = frontBulletProperty.bulletAmount == 0 ? true : false;
        leftBulletProperty.isEndlessShoot = leftBulletProperty.bulletAmount == 0 ? true : false;
        rightBulletProperty.isEndlessShoot = rightBulletProperty.bulletAmount == 0 ? true : false;

        BossController.GetInstance ().DoAction (this);
    }

    public override void DoAction (System.EventArgs _eventArgs) {
        StartCoroutine ("ShootingBullets");
        // Raised before any bullet is fired, so the end is reported while this action keeps
        // shooting.
        CallEndActionEvent ();
    }

    protected override IEnumerator ShootingBullets () {
        float timer = 0;
        int[] bulletAmounts = new int[] { GetBulletAmount(bullets [0]), GetBulletAmount(bullets [1]), GetBulletAmount(bullets [2]) };
        BossController bossController = BossController.GetInstance ();


        onShootEvent = delegate(BossController.BulletSpawnLocation location) {
            if (GamePlayMapManager.GAME_PAUSED)
                return;

            int bulletCounter = 0;
            for (int i = 0 ; i < bullets.Length ; i++) {
                if (bullets [i].spawnLocation.Equals (location) && bullets [i].isSpawn) {
                    if (bulletAmounts [i] > 0 || bullets [i].isEndlessShoot) {
                        bossController.SpawnBullet(bullets[i]);
                        bulletAmounts [i]--;
                    }
                }
                // With any endless entry the counter never reaches 0, so the handler never
                // detaches itself.
                if (bullets [i].isEndlessShoot && bullets [i].isSpawn)
                    bulletAmounts [i] = 1;

                bulletCounter += bulletAmounts [i] < 0 ? 0 : bulletAmounts [i];
            }
            if (bulletCounter <= 0) {
                BossController.GetInstance ().spriteHolder.OnShoot -= onShootEvent;
                BossController.GetInstance ().spriteHolder.ResetAnimationSpeed ();
                BossController.GetInstance ().ChangeAnimationState (SpriteHolder.AnimationState.Idle);
            }
        };
        BossController
			.GetInstance ()
			.spriteHolder
			.OnShoot += onShootEvent;

        while(timer < 1f) {
            timer += Time.deltaTime / shootingDuration;

            if (System.Math.Abs (rotateAmount) > 0.001f) {
                bossController.spriteHolder.RotateBoss (Vector3.up, rotateAmount * Time.deltaTime / shootingDuration);
            }

            yield return 0;
        }

        // The animation speed, the animation state and the OnShoot handler are all left as they
        // are at this point.
        bossController.spriteHolder.ResetRotation ();
    }

    /// <summary>
    /// Besides the handler's own exhaustion check, this is the only place this class removes the
    /// handler. The name given to StopCoroutine matches the one used in DoAction.
    /// </summary>
    public override void BreakAction () {
        BossController.GetInstance ().spriteHolder.ResetRotation ();
        BossController.GetInstance ().spriteHolder.ResetAnimationSpeed ();
        BossController.GetInstance ().spriteHolder.OnShoot -= onShootEvent;
        StopCoroutine ("ShootingBullets");
    }
}
