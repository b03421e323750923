/// <summary>
/// Shared popup flags; Clear turns the mask on, and Clone copies members shallowly.
/// </summary>
[System.Serializable]
public class PopupParamBase
{
	public bool	isUsing { get; set; }
	public bool IsMaskEnebled { get; set; }

	public virtual void Clear()
	{
		isUsing	= false;
		IsMaskEnebled = true;
	}

	public PopupParamBase Clone()
	{
		return MemberwiseClone() as PopupParamBase;
	}
}
