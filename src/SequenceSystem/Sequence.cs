/*
 * Runs the BossActions of the sibling BossActionList in order by subscribing to each action's end
 * event. The end of each non-final action starts the next one, and the end of the last goes to
 * OnEndSequent, which either raises OnEndSequenceEvent or restarts from the first action. The
 * owner sets OnEndSequenceEvent and calls InitSequence once before StartSequence; UnInitSequence
 * removes the same subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SequenceSystem
{
	/*
	 * A Sequence is a constructor of
	 * 1. SequenceCondition - Post-Condition
	 * 2. List<Action>
	 */
	[RequireComponent(typeof(BossActionList))]
	public class Sequence : GarnoviaMonoBehaviour {

		public bool checkConditionEveryStep;
		public System.EventHandler OnEndSequenceEvent = null;
		public SequenceCondition sequenceCondition;

        private int actionIndex = 0;

		private List<BossAction> Actions = new List<BossAction> ();

		/// <summary>
		/// Keeps each step lambda so UnInitSequence can unsubscribe the same delegate instance,
		/// which a fresh lambda would not match.
		/// </summary>
		private List<System.EventHandler> stepHandlers = new List<System.EventHandler> ();

		public void InitSequence ()
		{
            actionIndex = 0;
			// This shares the component's list; UnInitSequence drops the reference without
			// emptying the BossActionList.
			Actions = GetComponent<BossActionList> ().BossActions;

			// An empty list reports its end at once so the owning chain moves on instead of
			// stalling.
			if (Actions.Count == 0) {
				LogError ("Error Actions.Count == 0 " + (Actions.Count == 0));
				if (OnEndSequenceEvent != null) {
					OnEndSequenceEvent (this, null);
				}
				return;
			}

			for (int i = 0; i < Actions.Count; i++) {

                // Copied so each lambda captures its own step number; a for loop's variable is
                // shared across iterations.
                int index = i;

				if (i == Actions.Count - 1) {
					Actions [i].OnEndActionEvent += OnEndSequent;
					break;
				}

                // The step check runs before the next action is started, so only one of them fires.
                System.EventHandler stepHandler = (object sender, System.EventArgs args) =>
                {
                    if (checkConditionEveryStep)
                    {
                        sequenceCondition.UpgradeProgression();
                        if (sequenceCondition.IsValid() && OnEndSequenceEvent != null)
                        {
                            StopSequence();
                            OnEndSequenceEvent(sender, args);
                            return;
                        }
                    }
                    actionIndex = index + 1;
                    Actions[actionIndex].StartAction(sender, args);
                };
                stepHandlers.Add(stepHandler);
                Actions[i].OnEndActionEvent += stepHandler;
			}
		}

		public void UnInitSequence()
		{
			if (Actions.Count == 0) {
				LogError ("Error Actions.Count == 0 " + (Actions.Count == 0));
				if (OnEndSequenceEvent != null) {
					OnEndSequenceEvent (this, null);
				}
				return;
			}
				
			for (int i = 0; i < Actions.Count; i++) {
				if (i == Actions.Count - 1) {
					Actions [i].OnEndActionEvent -= OnEndSequent;
					break;
				}
                // These removals match the handlers subscribed in InitSequence.
                Actions[i].OnEndActionEvent -= stepHandlers[i];
			}
			stepHandlers.Clear();
			Actions = new List<BossAction> ();
		}
			
		/// <summary>
		/// Only the two counting conditions are advanced here; other conditions are just read. With
		/// no condition the sequence ends, and with no listener on OnEndSequenceEvent nothing
		/// happens.
		/// </summary>
		protected virtual void OnEndSequent (object sender, System.EventArgs _args) {
            
			if (OnEndSequenceEvent != null) {
				bool isValid = true;
				if (sequenceCondition != null) {
					if (sequenceCondition is LoopForCertainTimes || sequenceCondition is LoopUntilHPReach) {
						sequenceCondition.UpgradeProgression ();
					}
					isValid = sequenceCondition.IsValid ();
				}

				if (isValid) {
					StopSequence();
					OnEndSequenceEvent(sender, _args);
				} else {
					// Condition not met yet, so play again from action 0; a LoopForCertainTimes of
					// 1 replays once before ending.
					StartSequence (this, null);
				}
			}
		}

		public void StartSequence (object sender, System.EventArgs _args)
		{
            if (Actions.Count > 0)
            {
                actionIndex = 0;
                Actions[0].StartAction(this, null);
            }
		}

        /// <summary>
        /// Pause and Resume act on the action at actionIndex, which the step handlers advance.
        /// </summary>
        public void Pause()
        {
            Actions[actionIndex].BreakAction();
        }

        public void Resume(object sender)
        {
            Actions[actionIndex].StartAction(sender, null);
        }

        public void StopSequence()
        {
            foreach(BossAction action in Actions)
            {
                action.BreakAction();
            }
        }
	}	
}
