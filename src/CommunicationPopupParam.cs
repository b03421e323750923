/// <summary>
/// Parameter type for CommunicationPopup that holds no data; Clear only performs the base reset.
/// </summary>
public class CommunicationPopupParam : PopupParamBase
{
	public CommunicationPopupParam()
	{
	}

	public override void Clear()
	{
		base.Clear();
	}
}
