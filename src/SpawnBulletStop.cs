/*
 * Boss action that ends at once: StartAction hands it to BossController, and DoAction raises the
 * end event, or logs an error when no listener is attached.
 */
using UnityEngine;
using SequenceSystem;

public class SpawnBulletStop : BossAction {

    public override void StartAction (object sender, System.EventArgs e) {

        BossController.GetInstance ().DoAction (this);

    }

    public override void DoAction (System.EventArgs eventArgs) {
        if (OnEndActionEvent != null)
            OnEndActionEvent (this, null);
        else
            LogError ("End Action event on " + this + " is null");
    }

    public override void BreakAction () {

    }

}
