/*
 * Label part inside the present list that shows a message when the loaded box is empty. It updates
 * on Start and whenever the list view broadcasts MSG_Refresh after a rebuild.
 */
using UnityEngine;
using Network.Api.Response;

public class JushinBoxPresentListViewParts : MonoBehaviour
{
	public enum eParts : int
	{
		None				= 0,

		PresentNoneMessage	= 1,						// 付き人BOX0件時の表示.
	}
	
	// パーツのルート.
	[SerializeField]
	private JushinBoxPresentListView partsRoot = null;
	// パーツのID.
	[SerializeField]
	private eParts partsId = eParts.None;

	public void MSG_Refresh()
	{
		if(this.partsRoot == null)
		{
			return;
		}

		// 各パーツ.
		UILabel uiLabelChild = GetComponent<UILabel>();
		switch(this.partsId)
		{
			// 付き人BOX0件時の表示.
			case eParts.PresentNoneMessage:
				if(uiLabelChild != null)
				{
					// A list not yet loaded counts as non-empty, so the message appears only for a
					// loaded list with zero presents.
					if(partsRoot.PresentList == null || partsRoot.PresentList.Count > 0)
					{
						uiLabelChild.text = string.Empty;
					}
					else
					{
						uiLabelChild.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(301);
					}
				}
				break;
		}
		return;
	}

	void Start()
	{
		MSG_Refresh();
	}

}
