using UnityEngine;
using SequenceSystem;

namespace SequenceSystem {
    /// <summary>
    /// Raises the end event from StartAction. BossController does not call DoAction back for this
    /// action, so listeners get it once per start.
    /// </summary>
    public class SummonStop : BossAction {

        public override void StartAction (object sender, System.EventArgs e) {

            BossController.GetInstance ().DoAction (this);
            if (OnEndActionEvent != null)
                OnEndActionEvent (this, null);
            else
                LogError ("On end actionevent is null");

        }

        public override void DoAction (System.EventArgs eventArgs) {
            // Unlike the other actions there is no null check; a missing listener throws here.
            OnEndActionEvent (this, null);
        }

        public override void BreakAction () {

        }
    }
}
