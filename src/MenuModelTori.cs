/*
 * Loads a support character's model from the GamePrefabs/PetData path and, once the model is
 * created, starts its idle animation by firing the Animator's trigger_wait trigger.
 */
using UnityEngine;

public class MenuModelTori : MenuModel
{
	public MenuModelTori()
	{
	}

	protected override void Update()
	{
		base.Update();

	}

	public void Setup(Network.Api.DataModel.SupportCharacter charaData)
	{
		if( charaData == null )
		{
			return;
		}

		string assetName = RunGameDefine.GetToriGunshiAssetName(charaData.BaseData);
		string path = "GamePrefabs/PetData/" + assetName;

		Load(path, assetName);
	}

	protected override void CreateModel()
	{
		base.CreateModel();

		Animator animator = m_objModel.GetComponent<Animator>();
		animator.SetTrigger("trigger_wait");
	}
}
