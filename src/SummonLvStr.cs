/*
 * Shows exactly one of two objects by icon category: mNeko for Character, mTori for Pet, and
 * neither for any other value.
 */
using UnityEngine;

public class SummonLvStr : MonoBehaviour
{
	//キャラクター
	public GameObject mNeko;
	
	//動物
	public GameObject mTori;

	public void SetObj(int category)
	{
		switch((Icon.Category)category)
		{
		case Icon.Category.Character:
			//表示
			this.mNeko.SetActive(true);
			
			//非表示
			this.mTori.SetActive(false);
			break;
		case Icon.Category.Pet:
			//非表示
			this.mNeko.SetActive(false);

			//表示
			this.mTori.SetActive(true);
			break;
			
		default:
			//非表示
			this.mNeko.SetActive(false);
			this.mTori.SetActive(false);
			break;
		}
	}
}
