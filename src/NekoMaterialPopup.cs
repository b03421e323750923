/*
 * Fills each slot object in m_materialList with one icon for a summon recipe, a summon material or
 * an evolution material, picked by the slot's NekoMaterialPlaceInfo. It also keeps two pairs of
 * on/off light sprites in step with whichever of two windows the UICenterOnChild has centred.
 * OnStart creates an empty Param and Setup copies three callbacks into it, so Setup relies on
 * OnStart having run first. Update recomputes the lights every frame from the centred object. The
 * touch handlers either recentre a window or forward to a stored callback.
 */
using System.Collections.Generic;
using UnityEngine;

// ねこ図鑑素材
public class NekoMaterialPopup : PopupBase
{
	[SerializeField] UILabel 				m_uiTitle;				// 説明文
	[SerializeField] GameObject				m_prefEvolMtrl;
	[SerializeField] GameObject				m_prefSummonMtrl;
	[SerializeField] GameObject				m_prefSummonRcp;
	[SerializeField] GameObject				m_objShinkaWindow;
	[SerializeField] GameObject				m_objShokanWindow;
	[SerializeField] UISprite				m_uiShinkaLightOn;
	[SerializeField] UISprite				m_uiShinkaLightOff;
	[SerializeField] UISprite				m_uiShoukanLightOn;
	[SerializeField] UISprite				m_uiShoukanLightOff;
	[SerializeField] UICenterOnChild 		m_uiCenter;
	/// <summary>
	/// Slot objects, each expected to carry a NekoMaterialPlaceInfo giving a material type and an
	/// item ID.
	/// </summary>
	[SerializeField] List<GameObject>		m_materialList;
	
	public NekoMaterialPopupParam Param{ get; set; }

	protected override void OnStart()
	{
		Initialize();		

		Param = new NekoMaterialPopupParam();
	}

	/// <summary>
	/// Runs every frame, so the lights follow swipes between windows as well as presses of the two
	/// light buttons.
	/// </summary>
	void Update()
	{
		TurnLights(m_uiCenter.centeredObject == m_objShokanWindow);
	}

	public override void Setup( PopupParamBase param )
	{
		// param must be a NekoMaterialPopupParam; with any other type `as` gives null and the next
		// line throws.
		NekoMaterialPopupParam popupParam = param as NekoMaterialPopupParam;
			
		Param.CallbackCloseBtn = popupParam.CallbackCloseBtn;
		Param.CallbackOKBtn = popupParam.CallbackOKBtn;
		Param.CallbackShokanBtn = popupParam.CallbackShokanBtn;

		if( m_uiTitle != null )
		{
			m_uiTitle.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(26);
		}

		// Each call adds new icon children to the slots. A slot whose type matches none of the
		// three cases is left empty.
		foreach( GameObject materialObj in m_materialList )
		{
			NekoMaterialPlaceInfo materialPlaceInfo = materialObj.GetComponent<NekoMaterialPlaceInfo>();
			
			switch(materialPlaceInfo.MaterialType)
			{
				case NekoMaterialPlaceInfo.eMaterialType.SummonRecipe:{
					PartsRootSummonRecipeIcon0 summonRcpISC = NGUITools.AddChild( materialObj, m_prefSummonRcp).GetComponent<PartsRootSummonRecipeIcon0>();
					summonRcpISC.RecipeID = materialPlaceInfo.ItemID;
					break;
				}
				case NekoMaterialPlaceInfo.eMaterialType.SummonMaterial:{
					PartsRootSummonMaterialIcon0 summonMtrlISC = NGUITools.AddChild( materialObj, m_prefSummonMtrl).GetComponent<PartsRootSummonMaterialIcon0>();
					summonMtrlISC.MaterialID = materialPlaceInfo.ItemID;
					break;
				}
				case NekoMaterialPlaceInfo.eMaterialType.EvolutionMaterial:{
					PartsRootEvolutionMaterialIcon0 evolMtrlISC = NGUITools.AddChild( materialObj, m_prefEvolMtrl).GetComponent<PartsRootEvolutionMaterialIcon0>();
					evolMtrlISC.MaterialID = materialPlaceInfo.ItemID;
					break;
				}
			}
		}

		// Starts with the lights set for m_objShokanWindow; the next Update then overwrites them
		// from whatever object is actually centred.
		TurnLights(true);
	}

	public void OnTouchClose()
	{
		// Hides first, then runs the close callback only if one was given.
		PopupManager.Instance.Hide();
		
		if(Param.CallbackCloseBtn != null)
		{
			Param.CallbackCloseBtn();
		}
	}

	public void OnTouchOK()
	{
		if(Param.CallbackOKBtn != null)
		{
			Param.CallbackOKBtn();
		}
	}

	public void OnTouchShokan()
	{
		if(Param.CallbackShokanBtn != null)
		{
			Param.CallbackShokanBtn();
		}
	}

	public void OnTouchLightShinka()
	{
		//	実装の都合上、窓枠を左右に配置しています
		m_uiCenter.CenterOn(m_objShinkaWindow.transform);

		// Sets the lights at once instead of leaving it to Update.
		TurnLights(false);
	}

	public void OnTouchLightShoukan()
	{
		//	同上		
		m_uiCenter.CenterOn(m_objShokanWindow.transform);

		TurnLights(true);
	}

	/// <summary>
	/// true turns m_uiShinkaLightOn off, m_uiShinkaLightOff on, m_uiShoukanLightOn on and
	/// m_uiShoukanLightOff off; false gives the reverse. Each sprite is optional and is skipped
	/// when unassigned.
	/// </summary>
	void TurnLights( bool isShoukanWindow )
	{
		// bON is always true, so each comparison below equals isShoukanWindow itself.
		bool bON = true;

		if( m_uiShinkaLightOn != null )
		{
			m_uiShinkaLightOn.enabled = !isShoukanWindow;
		}

		if( m_uiShinkaLightOff != null )
		{
			m_uiShinkaLightOff.enabled = ( isShoukanWindow == bON);
		}

		if( m_uiShoukanLightOn != null )
		{
			m_uiShoukanLightOn.enabled = ( isShoukanWindow == bON);
		}

		if( m_uiShoukanLightOff != null )
		{
			m_uiShoukanLightOff.enabled = !isShoukanWindow;
		}
	}
}
