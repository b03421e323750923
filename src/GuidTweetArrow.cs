/*
 * Places the guide arrow by the current stage's type: the Move offset for Move stages, the Castle
 * offset for Castle stages, and no change for any other type; param is not read.
 */
using UnityEngine;

public class GuidTweetArrow : MonoBehaviour {
    Vector3 positionMove = new Vector3(5, -245, 1);
    Vector3 positionAttack = new Vector3(60, -75, 1);

	void Awake () {
	
	}
	
    public void SetPosition(GuidTweetParameter param)
    { 
        Data.StageData stageData = SingletonBase<Data.MasterData>.Instance.GetStageData(SingletonBase<Data.UserData>.Instance.CurrentStageId);
        switch (stageData.StageType)
        {
            case Data.StageData.Type.Move:
                gameObject.transform.localPosition = positionMove;
                break;
            case Data.StageData.Type.Castle:
                gameObject.transform.localPosition = positionAttack;
                break;
        }                     

    }    
}
