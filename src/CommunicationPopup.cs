/*
 * A popup with no settings of its own: OnStart sets soundId to -1 before Initialize, and Setup
 * ignores its argument.
 */
using UnityEngine;

public class CommunicationPopup : PopupBase
{
	public CommunicationPopup()
	{
	}

	protected override void OnStart()
	{
		this.soundId = -1;
		this.Initialize();
	}

	public override void Setup(PopupParamBase param)
	{
	}
}
