/*
 * Shows one evolution-material slot: its icon on every button state, the owned count capped at the
 * required count, and the required count. The owned label is tinted when the requirement is met.
 * Setup hides the panel for material id 0 and otherwise records the id in MaterialId.
 */
using UnityEngine;

namespace Evolve
{
	
	/// <summary>
	/// 素材パネル
	/// </summary>
	public class MaterialPanel : MonoBehaviour
	{
		[SerializeField]
		private UISprite   m_Icon           = null ; /// アイコン画像
		
		[SerializeField]
		private UILabel    m_Quantity       = null ; /// 素材所有数
		
		[SerializeField]
		private UILabel    m_RequiredNum    = null ; /// 素材必要数
		
		[SerializeField]
		private Color      m_MaxColor       ; /// 必要数到達時の色

		[SerializeField]
		private UIButton   m_Button         = null;
		
		public void Setup (int materialId, int requireNum)
		{
			// Returns before MaterialId or any label is set.
			if (materialId == 0) {
				gameObject.SetActive (false);
				
				return;
			}
			
			MaterialId = materialId;
			
			Icon.spriteName = Belvonix.Convert.MaterialId.ToSpriteName (materialId);
			
			Button.disabledSprite = Icon.spriteName;
			Button.normalSprite   = Icon.spriteName; 
			Button.hoverSprite    = Icon.spriteName; 
			Button.pressedSprite  = Icon.spriteName; 
			var num = GetOwnMaterialNum (materialId);
			
			// With the cap, owning 12 of a required 5 shows 5 and triggers the tint.
			num = Mathf.Min(num, requireNum);
			
			QuantityUI.text = num.ToString ();
			
			RequiredNumUI.text = requireNum.ToString ();
			
			if (num == requireNum) {
				QuantityUI.color = MaxColor;
			}
		}
		
		public int            MaterialId { get; private set; }
		
		private int GetOwnMaterialNum (int id)
		{
			Network.Api.DataModel.EvolutionMaterial material = DataUtil.GetOwnEvolutionMaterialByID (id);

			// Having no owned record counts as owning zero.
			if (material == null) {
				return 0;
			}
			return material.quantity;
		}
		
		private UISprite      Icon           { get { return m_Icon; } }
		private UILabel       QuantityUI     { get { return m_Quantity; } }
		private UILabel       RequiredNumUI  { get { return m_RequiredNum; } }
		private Color         MaxColor       { get { return m_MaxColor; } }
		private UIButton      Button         { get { return m_Button; } }
	}	
}
