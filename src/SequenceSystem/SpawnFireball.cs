/*
 * Boss action that has FireballManager spawn a volley of fireballs from the settings this
 * component carries, then signals its end right away. StartAction hands the action to
 * BossController.DoAction. DoAction passes the whole component to
 * FireballManager.SpawnBossFireball and raises OnEndActionEvent in the same call, so the end is
 * reported before the fireballs have travelled. BreakAction does nothing.
 */
using UnityEngine;
using SequenceSystem;

namespace SequenceSystem {
    public class SpawnFireball : BossAction {

        /// <summary>
        /// Holds the spawn and target bounds for one fireball; the inspector limits each bound to
        /// -6..6.
        /// </summary>
        [System.Serializable]
        public struct FireballProperty {
            [Tooltip("Identify the minimum spawning location of fireball")]
            [Range(-6, 6)]
            public float minSpawningPosition;
            [Tooltip("Identify the maximum of spawning location of fireball")]
            [Range(-6, 6)]
            public float maxSpawningPosition;
            [Tooltip("Identify the minimum of taget location of fireball")]
            [Range(-6, 6)]
            public float minTargetPosition;
            [Range(-6, 6)]
            [Tooltip("Identify the maximum of taget location of fireball")]
            public float maxTargetPosition;
        }

        [Header("Settings")]
        public bool isShowWarning;
        [Tooltip("Delay before fireball spawn")]
        public float delayBeforeSpawn;
        [Header("Warning settings")]
        [Tooltip("Delay before warning appeared note that this will be ignored if there's not warning")]
        public float warningDelay;
        [Tooltip("Time that the warning will be appeared")]
        public float warningTime;
        [Tooltip("Amount of time that warning will show/hide")]
        public float blinkingInterval;
        [Header("Speed setting")]
        [Tooltip("Time that fireball will take to travel from the edge of the top of screen until left the screen")]
        public float travelTime;
        [Header("Fireball's location")]
        [Tooltip("The all of fireballs in the list will spawn in the same time")]
        public FireballProperty[] fireballProperties;

        public override void StartAction (object sender, System.EventArgs e) {
            BossController.GetInstance ().DoAction (this);
        }

        public override void DoAction (System.EventArgs eventArgs) {
            FireballManager.instance.SpawnBossFireball (this);
            // Raised straight after the spawn request, not when the fireballs finish.
            CallEndActionEvent ();
        }

        public override void BreakAction () {

        }

        /// <summary>
        /// With no listener attached, the end is only logged as an error.
        /// </summary>
        public void CallEndActionEvent () {
            if (OnEndActionEvent != null)
                OnEndActionEvent (this, null);
            else
                LogError ("End Action event on " + this + " is null");
        }
    }
}
