/*
 * Summon variant whose DoAction hands the summon loop to BossController and ends immediately. It
 * maps actionSpeed to a speed with the same tables as Summon. It then copies the delays, the
 * column, the per-type properties and a callback to CallEndActionEvent into a loop-properties
 * struct. It shows the boss shadow and starts BossController's DelaySummonMinonsLoop or
 * DelaySummonFireballLoop coroutine by name, passing that struct. The end event is then raised at
 * once, whatever the summon type.
 */
using UnityEngine;
using SceneLoader;
using SequenceSystem;

namespace SequenceSystem
{
    public class SummonStart : Summon
    {
        public override void DoAction(System.EventArgs eventArgs)
        {
            _gamePlayMapManager = GamePlayMapManager.instance;
            // Starts at 0, so a summon type of None or an unlisted speed level leaves it at 0.
            float _speed = 0f;
            BossController bossController = BossController.GetInstance();
            if (SummonType.Equals(SummonObject.Fireballs))
            {
                if (actionSpeed.Equals(ActionSpeed.VerySlow))
                {
                    _speed = 2f;
                }
                else if (actionSpeed.Equals(ActionSpeed.Slow))
                {
                    _speed = 3f;
                }
                else if (actionSpeed.Equals(ActionSpeed.Medium))
                {
                    _speed = 4f;
                }
                else if (actionSpeed.Equals(ActionSpeed.Fast))
                {
                    _speed = 5f;
                }
                else if (actionSpeed.Equals(ActionSpeed.VeryFast))
                {
                    _speed = 6f;
                }
                else if (actionSpeed.Equals(ActionSpeed.FuckingFast))
                {
                    _speed = 7f;
                }
                else if (actionSpeed.Equals(ActionSpeed.YOLO))
                {
                    _speed = 8f;
                }
            }
            else if (SummonType.Equals(SummonObject.Minions))
            {
                if (actionSpeed.Equals(ActionSpeed.VerySlow))
                {
                    _speed = 0.5f;
                }
                else if (actionSpeed.Equals(ActionSpeed.Slow))
                {
                    _speed = 0.75f;
                }
                else if (actionSpeed.Equals(ActionSpeed.Medium))
                {
                    _speed = 1f;
                }
                else if (actionSpeed.Equals(ActionSpeed.Fast))
                {
                    _speed = 2f;
                }
                else if (actionSpeed.Equals(ActionSpeed.VeryFast))
                {
                    _speed = 2.25f;
                }
                else if (actionSpeed.Equals(ActionSpeed.FuckingFast))
                {
                    _speed = 2.5f;
                }
                else if (actionSpeed.Equals(ActionSpeed.YOLO))
                {
                    _speed = 4f;
                }
            }

            if (SummonType.Equals(SummonObject.Minions))
            {

                // Because this is a struct, its values are copied when it is boxed for
                // StartCoroutine. The loop therefore works from a snapshot of this action's
                // settings taken at this moment.
                SummonMinionLoopPropoties prop = new SummonMinionLoopPropoties();

                prop.animationSpeed = _speed;
                prop.minionProperties = minionProperties;
                prop.summonReleaseColumn = SummonReleaseColumn;
                prop.AfterSummonDelay = AfterSummonDelay;
                prop.BeforeSummonDelay = BeforeSummonDelay;
                // The method group is converted to System.Action, which gives code running on
                // BossController a reference to this action's end-event method.
                prop.OnEndActionEvent = CallEndActionEvent;


                bossController.ShowShadow(true, false, 0);
                // Started on BossController rather than on this component, so the StopCoroutine
                // calls in Summon.BreakAction do not stop it.
                bossController.StartCoroutine("DelaySummonMinonsLoop", prop);

            }
            else if (SummonType.Equals(SummonObject.Fireballs))
            {
               
                SummonFireballLoopPropoties prop = new SummonFireballLoopPropoties();

                prop.animationSpeed = _speed;
                prop.fireballProperties = fireballProperties;
                prop.summonReleaseColumn = SummonReleaseColumn;
                prop.AfterSummonDelay = AfterSummonDelay;
                prop.BeforeSummonDelay = BeforeSummonDelay;
                prop.OnEndActionEvent = CallEndActionEvent;

               
                bossController.ShowShadow(true, false, 0);
                bossController.StartCoroutine("DelaySummonFireballLoop", prop);
            }
            // Runs for every summon type, right after the coroutine starts, so the end is reported
            // without waiting for the loop.
            CallEndActionEvent();
        }
        /// <summary>
        /// Bundles everything the fireball loop needs, because StartCoroutine by name accepts only
        /// a single argument.
        /// </summary>
        public struct SummonFireballLoopPropoties
        {
            public float BeforeSummonDelay;
            public float AfterSummonDelay;
            public float animationSpeed;
            public System.Action OnEndActionEvent;
            public FireballProperties fireballProperties;
            public SummonReleaseColumn summonReleaseColumn;
        }

        /// <summary>
        /// The same bundle for the minion loop, carrying MinionProperties instead of
        /// FireballProperties.
        /// </summary>
        public struct SummonMinionLoopPropoties
        {
            public float BeforeSummonDelay;
            public float AfterSummonDelay;
            public float animationSpeed;
            public System.Action OnEndActionEvent;
            public MinionProperties minionProperties;
            public SummonReleaseColumn summonReleaseColumn;
        }
    }
}
