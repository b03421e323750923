/*
 * Holds one stage enemy's data and makes every child part redraw from it.
 */
using UnityEngine;

public class PartsRootStageEnemyInfoItem : MonoBehaviour
{
	public void ApplyParts()
	{
		base.transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
	}

	public Data.StageEnemyData EnemyData { get; set; }
}
