/*
 * Trigger that turns minions around; it affects only colliders named enemy or enemy(Clone) that
 * have an Enemy component.
 */
using UnityEngine;

public class MinionChangeDirection : MonoBehaviour {
	
    private void OnTriggerEnter(Collider other)
    {
        string name = other.name;
        if (name.Equals("enemy") || name.Equals("enemy(Clone)"))
        {
            Enemy enemy = other.GetComponent<Enemy>();
            if (enemy != null)
            {
                // Off the workshop, a backward-moving enemy reverses only outside fever and boost
                // modes; during either mode, every such enemy's speed is set to 0.85 instead. On
                // the workshop, backward movers always reverse.
                if (!enemy.isOnWorkshop)
                {
                    if (!(PowerUpManager.instance.isFeverMode || GamePlayMapManager.IS_IN_BOOST_MODE))
                    {
                        if (enemy.movementType == MinionMovementType.MoveBackwards)
                        {
                            enemy.StopAndReverseSpeed();
                        }
                    }
                    else
                    {
                        enemy.moveSpeed = 0.85f;
                    }
                }
                else if (enemy.movementType == MinionMovementType.MoveBackwards)
                {
                    enemy.StopAndReverseSpeed();
                }
            }
        }
    }
}
