/*
 * Chains the Sequences of the sibling SequenceList between StartAction and EndAction.
 * StartAction's end starts the first sequence and each sequence's end starts the next. The last
 * either loops back to the first or raises OnStopSequenceManager, which starts EndAction, marks
 * the run ended and calls onEndSequence. Init does the wiring once; each StartSequence then
 * attaches one-shot callbacks to StartAction and EndAction and starts StartAction, while
 * currentSequenceIndex tells Pause, Resume and IsOnLastAction which sequence is running.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace SequenceSystem
{
	/*
	 * The main controller of sequence. It contains all the Set of Actions
	 */
	[RequireComponent(typeof(SequenceList))]	
	public class SequenceController : GarnoviaMonoBehaviour {

		public bool isTest = false;

		public System.EventHandler OnStopSequenceManager;

        public BossAction StartAction;
        public BossAction EndAction;

        private int currentSequenceIndex = 0;

        private bool isEndSequence = false;

		private List<Sequence> SequenceControllers = new List<Sequence>();

        public string bossName;

		public void Init(bool isLoop, System.Action onEndSequence)
		{
			// The list is empty only before the first Init, so later calls log and return and
			// events are never subscribed twice.
			if (SequenceControllers.Count > 0) {
                LogError ("Error : OnStopSequenceManager is null or \nSequenceControllers.Count = 0");
				return;
			}
            
            currentSequenceIndex = 0;
			SequenceControllers = GetComponent<SequenceList> ().SequenceControllers;
            // Needs at least one sequence in the list.
            StartAction.OnEndActionEvent += SequenceControllers[0].StartSequence;

			OnStopSequenceManager += (object sender, System.EventArgs args) => {

                EndAction.StartAction(sender, args);
                isEndSequence = true;

                if (onEndSequence != null)
                {
                    onEndSequence.Invoke();
                }
            };
				
			// With three sequences, 0 ends into 1 and 1 into 2; when 2 ends it restarts 0 if
			// isLoop, or else stops the run.
			for (int i = 0; i < SequenceControllers.Count; i++) {

                int index = i;
				if (i == SequenceControllers.Count - 1) {
					if(isLoop)
					{
						SequenceControllers [i].OnEndSequenceEvent += (object sender, System.EventArgs args) => {
							SequenceControllers [0].StartSequence (sender, args);
                            currentSequenceIndex = 0;
                        };
					}
					else {
						SequenceControllers [i].OnEndSequenceEvent += OnStopSequenceManager;
					}
					break;
				}
					
                SequenceControllers[i].OnEndSequenceEvent += (object sender, System.EventArgs args) =>
                {
                    currentSequenceIndex = index + 1;
                    SequenceControllers[currentSequenceIndex].StartSequence(sender, args);
                };
			}

			// InitSequence runs after the end handlers are attached, so an empty sequence's
			// immediate end report already reaches the chain.
			foreach (Sequence controller in SequenceControllers) {
				controller.InitSequence ();
			}
		}

        public void StartSequence(System.EventArgs eventArgs, System.EventHandler OnEndFirstAction, System.EventHandler OnEndSequence)
        {
            isEndSequence = false;
            OnNextEnd(EndAction, OnEndSequence);

            if (StartAction != null)
            {
                OnNextEnd(StartAction, OnEndFirstAction);
            }
            StartAction.StartAction(this, eventArgs);
        }

        /// <summary>
        /// Calls callback (when given) the next time action ends. The handler removes itself, so
        /// each StartSequence call reports each end only once.
        /// </summary>
        private static void OnNextEnd(BossAction action, System.EventHandler callback)
        {
            System.EventHandler handler = null;
            handler = (object sender, System.EventArgs args) =>
            {
                action.OnEndActionEvent -= handler;
                if (callback != null)
                {
                    callback(sender, args);
                }
            };
            action.OnEndActionEvent += handler;
        }

        public void StopSequence()
        {
            StartAction.BreakAction();
            EndAction.BreakAction();

            foreach (Sequence sequenceController in SequenceControllers)
            {
                sequenceController.StopSequence();
            }
        }

        public void Pause()
        {
            SequenceControllers[currentSequenceIndex].Pause();
        }

        public void Resume(object sender)
        {
            // After EndAction has started, Resume is ignored until the next StartSequence clears
            // the flag.
            if (isEndSequence) return;
            SequenceControllers[currentSequenceIndex].Resume(sender);
        }

        /// <summary>
        /// True while the last sequence runs: with 3 sequences, at index 2.
        /// </summary>
        public bool IsOnLastAction()
        {
            return SequenceControllers.Count.Equals(currentSequenceIndex + 1);
        }
            
			
		void Start()
		{
            if (isTest)
            {
			    StartCoroutine (TestAfterFinishLoadBitmap ());
            }
		}
			
        /// <summary>
        /// Test path: checks once per frame until the bitmap loader finishes, then runs once with
        /// no looping and no callbacks.
        /// </summary>
        IEnumerator TestAfterFinishLoadBitmap()
		{
            while (!BitmapPatternLoader.instance.isFinishInit)
            {
                yield return 0;
            }
            Init(false, null);
            StartSequence(null, null, null);
        }
    }   
}
