/*
 * Trigger that fires on a collider hit, tells the run game to finish the enemy line, and then
 * destroys its own game object.
 */
using UnityEngine;

public class EnemyLineEnd : TriggerObjectBase {
    protected override void init()
    {
        base.init();
        this.triggerType = triggerTypeState.ColliderHit;
    }

    protected override void OnTrigger()
    {
        base.OnTrigger();
        this.controller.rungame.FinishEnemyLine();
        GameObject.Destroy(gameObject);
    }   // protected override void OnTrigger()
}
