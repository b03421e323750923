/*
 * Trigger that fires on a collider hit and starts an enemy line with an ID read from its parent's
 * name, then destroys its own game object.
 */
using UnityEngine;

public class EnemyLineStart : TriggerObjectBase {
    private int EnemylineId;

    protected override void init()
    {
        base.init();

        // 親オブジェクトの名前を取得
        EnemylineId = int.Parse(this.transform.parent.name.Substring(1, 2));
        this.triggerType = triggerTypeState.ColliderHit;
    }

    protected override void OnTrigger()
    {
        base.OnTrigger();
        this.controller.rungame.StartEnemyLine(EnemylineId);
        GameObject.Destroy(gameObject);
    }   // protected override void OnTrigger()
}
