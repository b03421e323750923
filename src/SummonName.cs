/*
 * Activates the label object that matches an icon category and hides the others. It then sets that
 * object's UISprite to the label-size sprite for id_w.
 */
using UnityEngine;

public class SummonName : MonoBehaviour
{
	//キャラクター
	public GameObject mNeko;
	
	//動物
	public GameObject mTori;
	
	//合成アクセ
	public GameObject mAcc;

	public GameObject mItem;

	public void SetName(int category, int id_w)
	{
		UISprite sprite = null;
		switch((Icon.Category)category)
		{
		case Icon.Category.Character:
			//表示
			this.mNeko.SetActive(true);
			
			//非表示
			this.mTori.SetActive(false);
			this.mAcc.SetActive(false);
			this.mItem.SetActive(false);

			sprite = mNeko.GetComponent<UISprite>();
			// An object without a UISprite is still shown but keeps its current sprite.
			if (sprite != null){
				// id_w is passed as both id arguments of GetSpriteName.
				sprite.spriteName = Icon.IconDefine.GetSpriteName(Icon.Category.Character, id_w, id_w, Icon.Size.Label);
			}
			break;
		case Icon.Category.Pet:
			//非表示
			this.mNeko.SetActive(false);

			//表示
			this.mTori.SetActive(true);
			this.mAcc.SetActive(false);
			this.mItem.SetActive(false);

			sprite = mTori.GetComponent<UISprite>();
			if (sprite != null){
				sprite.spriteName = Icon.IconDefine.GetSpriteName(Icon.Category.Pet, id_w, id_w, Icon.Size.Label);
			}
			break;

		case Icon.Category.Accessory:
			this.mNeko.SetActive(false);
			this.mTori.SetActive(false);

			this.mAcc.SetActive(true);
			this.mItem.SetActive(false);
			sprite = mAcc.GetComponent<UISprite>();
			if (sprite != null){
				sprite.spriteName = Icon.IconDefine.GetSpriteName(Icon.Category.Accessory, id_w, id_w, Icon.Size.Label);
			}
			break;
			
		// Enemy and Boss hide all four objects and set no sprite. Any other category matches no
		// case and leaves every object's active state unchanged.
		case Icon.Category.Enemy:
		case Icon.Category.Boss:
			this.mNeko.SetActive(false);
			this.mTori.SetActive(false);
			this.mAcc.SetActive(false);
			this.mItem.SetActive(false);
			break;
		}
	}
}
