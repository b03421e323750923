/*
 * Writes one text from a linked NekoShinkaSozaiItem into the UILabel on the same object, chosen by
 * paramId. This happens in Start and on each immediate-update message.
 */
using UnityEngine;

public class NekoShinkaSozaiItemParameter : UIParameterComponentBase 
{
	public enum eParamId
	{
		None = 0,
		NameAndQuantity,
		Result
	}

	[SerializeField] public NekoShinkaSozaiItem objListItem;
	[SerializeField] eParamId paramId;

	public override void MSGCMD_ImmediateUpdate()
	{
		if(objListItem == null)
			return;

		// Without a UILabel on this object nothing is written.
		UILabel uiText = GetComponent<UILabel>();
		if(uiText == null)
		{
			return;
		}

		// None matches no case and leaves the label unchanged.
		switch(paramId)
		{
			case eParamId.NameAndQuantity:
			{
				uiText.text = objListItem.NameAndQuantity;
			}
			break;

			case eParamId.Result:
			{
				uiText.text = objListItem.ResultText;
			}
			break;
		}
	}

	public void Start()
	{
		MSGCMD_ImmediateUpdate();
	}
}
