/*
 * Adjusts a preparation screen element according to whether the current stage, found from the
 * user's current stage id in master data, is a castle stage. The CastleAttack sprite and the
 * CastleAttackBtn collider are enabled only on castle stages, while Move just resizes its sprite.
 * When no stage data is found, nothing changes.
 */
using UnityEngine;
using Data;

public class PrepareUIParameterComponent : UIParameterComponentBase
{
	public enum ParamId
	{
		None = 0,
		CastleAttack,
		Move,
		CastleAttackBtn,
	}
	
	[SerializeField]
	private ParamId paramId = ParamId.None;
	
	public override void MSGCMD_ImmediateUpdate()
	{
		int stageId = SingletonBase<UserData>.Instance.CurrentStageId;
		StageData stageData = SingletonBase<MasterData>.Instance.GetStageData( stageId );

		if( stageData != null )
		{
			UISprite uiSprite = GetComponent<UISprite>();
			BoxCollider boxCol = GetComponent<BoxCollider>();
			switch( paramId )
			{
			case ParamId.CastleAttack:
			
				if( uiSprite != null )
				{
					if( stageData.StageType == StageData.Type.Castle )
					{
						uiSprite.enabled = true;
					}
					else
					{
						uiSprite.enabled = false;
					}
					// Resizes the sprite after its visibility is set.
					uiSprite.MakePixelPerfect();
				}

				break;
			
			case ParamId.Move:
			
				if( uiSprite != null )
				{
					if( stageData.StageType == StageData.Type.Castle )
					{
					}
					uiSprite.MakePixelPerfect();
				}
				
				break;
			case ParamId.CastleAttackBtn:
				
				if( boxCol != null )
				{
					if( stageData.StageType == StageData.Type.Castle )
					{
						boxCol.enabled = true;
					}
					else
					{
						boxCol.enabled = false;
					}
				}
				
				break;
			}
		}
	}
}
