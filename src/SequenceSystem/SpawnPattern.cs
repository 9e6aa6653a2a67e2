/*
 * Boss action that queues one randomly chosen spawn pattern and ends at once. DoAction parses a
 * random entry of patternHexCode as a hexadecimal integer and queues it through PatternManager at
 * BossController's next summon spawn point. It adds the returned length to BossController. In a
 * Workshop scene the queue is released immediately; elsewhere the queued pattern's ID is stored on
 * GamePlayMapManager. BreakAction removes spawned enemies and clears the spawning queue.
 */
using UnityEngine;
using SequenceSystem;
using System.Globalization;

namespace SequenceSystem {
    public class SpawnPattern : BossAction {

        public const float WORKSHOP_TOP_SCREEN = 14.5f;

        [Tooltip("The spawning pattern will be random from all of the pattern in the list")]
        [Header("Pattern's list")]
        public string[] patternHexCode;

        public override void StartAction (object sender, System.EventArgs e) {
            BossController.GetInstance ().DoAction (this);
        }

        public override void DoAction (System.EventArgs eventArgs) {
            BitmapPatternLoader.Pattern patternID;
            // Random.Range with ints excludes the upper bound, so each index from 0 to Length-1
            // can be picked. An empty array makes the indexing throw, and a non-hex string makes
            // int.Parse throw.
            BossController.GetInstance ()
			              .AddPatternLength (PatternManager.GetInstance ()
			                                     .QueueSummonPattern 
			                                     (int.Parse (
                patternHexCode [Random.Range (0, patternHexCode.Length)],
                NumberStyles.HexNumber),
			new Vector3 (0, BossController.GetInstance ().GetNextSummonSpawnPoint (), 5),
			out patternID));

            if (Application.loadedLevelName.Contains("Workshop")) {
                PatternManager.GetInstance ().ReleaseSpawnQueue ();
            } else {
                GamePlayMapManager.instance.currentPatternID = patternID.ID;
            }

            CallEndActionEvent ();
        }

        public override void BreakAction () {
            if (Application.loadedLevelName.Contains("Workshop")) {
                PoolManager.GetInstance ().DespawnAll ();
            } else {
                Vector3 currentPosition = GamePlayMapManager.instance.GetPlayerPosition();
                // Only colliders named exactly "enemy(Clone)" within 7 units of the player are
                // sent Disable. DontRequireReceiver stops an object that has no such method from
                // logging an error.
                Collider[] colliders = Physics.OverlapSphere(currentPosition, 7);
                foreach(Collider collider in colliders) {
                    if (collider.name == "enemy(Clone)") {
                        collider.SendMessage("Disable",SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            PatternManager.GetInstance ().ClearSpawningQueue ();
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
