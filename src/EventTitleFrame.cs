/*
 * Has no content animation and marks content display finished on the first call.
 */
using UnityEngine;

public class EventTitleFrame : FrameBase
{
	protected override void ShowContentImpl(bool skip)
	{
		base.ShowContentImpl(skip);
		isShowContentEnd = true;
	}
}
