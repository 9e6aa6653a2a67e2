/*
 * Boss action that fires bullets from up to three spawn points on the sprite's shoot events for a
 * set duration, optionally turning the boss meanwhile. StartAction tags each bullet property with
 * its location, builds the bullets array and marks entries with a bulletAmount of 0 as endless.
 * ShootingBullets subscribes a handler to SpriteHolder.OnShoot that spawns bullets for the
 * matching location and detaches once the finite counts run out, while a per-frame loop rotates
 * the boss. When the duration ends, it undoes rotation and animation speed, returns to Idle and
 * raises the end event.
 */
using UnityEngine;
using System.Collections;
using SequenceSystem;

public class SpawnBullet : BossAction {

    #region Struct

    public struct StartShootArgument {
        public GameObject bulletObject;
        public Transform bulletPool;
    }

    #endregion

    public float shootingDuration;
    [Header("Settings")]
    public float animationSpeed = 1f;
    [Range(-180, 180)]
    public float rotationStart;
    /// <summary>
    /// Total turn applied across the shooting duration. Values with a size of 0.001 or less skip
    /// rotation entirely.
    /// </summary>
    public float rotateAmount;


    //Bullet Properties
    public BossController.AdvanceBulletProperty frontBulletProperty;
    public BossController.AdvanceBulletProperty leftBulletProperty;
    public BossController.AdvanceBulletProperty rightBulletProperty;

    public SpriteHolder.OnShootEvent onShootEvent;

    /// <summary>
    /// Indexed 0 for front, 1 for left, 2 for right; ShootingBullets reads exactly three entries.
    /// </summary>
    protected BossController.AdvanceBulletProperty[] bullets;

    public override void StartAction (object sender, System.EventArgs e) {
        frontBulletProperty.spawnLocation = BossController.BulletSpawnLocation.Front;
        leftBulletProperty.spawnLocation = BossController.BulletSpawnLocation.Left;
        rightBulletProperty.spawnLocation = BossController.BulletSpawnLocation.Right;
        bullets = new BossController.AdvanceBulletProperty[] { frontBulletProperty, leftBulletProperty, rightBulletProperty };
        // A bulletAmount of 0 means shoot without limit.
        frontBulletProperty.isEndlessShoot = frontBulletProperty.bulletAmount == 0 ? true : false;
        leftBulletProperty.isEndlessShoot = leftBulletProperty.bulletAmount == 0 ? true : false;
        rightBulletProperty.isEndlessShoot = rightBulletProperty.bulletAmount == 0 ? true : false;

        BossController.GetInstance ().DoAction (this);
    }

    public override void DoAction (System.EventArgs _eventArgs) {
        StartCoroutine ("ShootingBullets");
    }

    protected int GetBulletAmount (BossController.AdvanceBulletProperty bulletProperty) {
        // A location that doesn't spawn starts with 0 bullets.
        return bulletProperty.isSpawn ? bulletProperty.bulletAmount : 0;
    }

    protected virtual IEnumerator ShootingBullets () {
        float timer = 0;
        int[] bulletAmounts = new int[] { GetBulletAmount(bullets [0]), GetBulletAmount(bullets [1]), GetBulletAmount(bullets [2]) };
        BossController bossController = BossController.GetInstance ();


        onShootEvent = delegate(BossController.BulletSpawnLocation location) {
            if (GamePlayMapManager.GAME_PAUSED)
                return;

            int bulletCounter = 0;
            for (int i = 0 ; i < bullets.Length ; i++) {
                if (bullets [i].spawnLocation.Equals (location) && bullets [i].isSpawn) {
                    // Endless entries shoot even at 0 and are reset to 1 below, so they always
                    // keep bulletCounter above 0. For example, a front count of 2 spawns and drops
                    // to 1, then spawns and drops to 0. With the other points off, the counter
                    // then reaches 0 and the handler detaches.
                    if (bulletAmounts [i] > 0 || bullets [i].isEndlessShoot) {
                        bossController.SpawnBullet(bullets[i]);
                        bulletAmounts [i]--;
                    }
                }
                if (bullets [i].isEndlessShoot && bullets [i].isSpawn)
                    bulletAmounts [i] = 1;

                bulletCounter += bulletAmounts [i] < 0 ? 0 : bulletAmounts [i];
            }
            // Only finite counts can reach this branch. The timed loop keeps running after the
            // handler has detached.
            if (bulletCounter <= 0) {
                BossController.GetInstance ().spriteHolder.OnShoot -= onShootEvent;
                BossController.GetInstance ().spriteHolder.ResetAnimationSpeed ();
                BossController.GetInstance ().ChangeAnimationState (SpriteHolder.AnimationState.Idle);
            }
        };
        bossController.spriteHolder.OnShoot += onShootEvent;

        while(timer < 1f) {
            // Dividing by shootingDuration makes the loop last about that many seconds. With a
            // duration of 0, the float division gives infinity and the loop ends after its first
            // frame.
            timer += Time.deltaTime / shootingDuration;

            if (System.Math.Abs (rotateAmount) > 0.001f) {
                bossController.spriteHolder.RotateBoss (Vector3.up, rotateAmount * Time.deltaTime / shootingDuration);
            }

            // Waits one frame.
            yield return 0;
        }

        // Removing the handler again does nothing if it has already detached itself.
        bossController.spriteHolder.OnShoot -= onShootEvent;
        bossController.spriteHolder.ResetRotation ();
        bossController.spriteHolder.ResetAnimationSpeed ();
        bossController.ChangeAnimationState (SpriteHolder.AnimationState.Idle);

        CallEndActionEvent ();
    }

    public void CallEndActionEvent () {
        if (OnEndActionEvent != null)
            OnEndActionEvent (this, null);
        else
            LogError ("End Action event on " + this + " is null");
    }

    /// <summary>
    /// Undoes rotation, animation speed and the shot handler, and stops the shooting loop.
    /// </summary>
    public override void BreakAction () {
        BossController.GetInstance ().spriteHolder.ResetRotation ();
        BossController.GetInstance ().spriteHolder.ResetAnimationSpeed ();
        BossController.GetInstance ().spriteHolder.OnShoot -= onShootEvent;
        StopCoroutine ("ShootingBullets");
    }
}
