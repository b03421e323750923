using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The queries of PopupStack: whether popups are leaving, entering or on screen, and which popup
/// the running transition moves.
/// </summary>
public partial class PopupStack : MonoBehaviour
{
	/// <summary>
	/// A popup is leaving: the running element is in its exit phase, or a queued element still
	/// has one (every queued element with a previous popup, except ShowPut, and HideAll).
	/// </summary>
	public bool IsHiding()
	{
		if( m_element != null ){
			if( (m_updateFunc == UpdateFuncPreTranslate) || (m_updateFunc == UpdateFuncPreTranslateWait) ||
				(m_updateFunc == UpdateFuncAllTranslate) || (m_updateFunc == UpdateFuncAllTranslateWait) ){
				return true;
			}
		}
		if( m_queue != null ){
			foreach( ActionElement each in m_queue ){
				if( (each.command == Command.HideAll) ||
					((each.prePair != null) && (each.command != Command.ShowPut)) ){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A popup is entering: the running element is in its entry phase, or a queued element is a
	/// Show of some kind.
	/// </summary>
	public bool IsAppearing()
	{
		if( m_element != null ){
			if( (m_updateFunc == UpdateFuncNextTranslate) || (m_updateFunc == UpdateFuncNextTranslateWait) ){
				return true;
			}
		}
		if( m_queue != null ){
			foreach( ActionElement each in m_queue ){
				if( (each.command == Command.Show) || (each.command == Command.ShowSwap) ||
					(each.command == Command.ShowReplace) || (each.command == Command.ShowPut) ){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A popup is on the stack, or one is still moving on or off the screen.
	/// </summary>
	public bool IsShowing()
	{
		if( (m_stackk != null) && (0 < m_stackk.Count) ){
			return true;
		}
		return IsTranslating();
	}

	/// <summary>
	/// The popup the running (or else the next queued) transition moves: the leaving one when
	/// there is one, otherwise the entering one; null when nothing moves.
	/// </summary>
	public PopupBase Transition()
	{
		ActionElement element = m_element;
		if( (element == null) && (m_queue != null) && (0 < m_queue.Count) ){
			element = m_queue.Peek();
		}
		if( element == null ){
			return null;
		}
		if( element.prePair != null ){
			return element.prePair.popup;
		}
		if( element.nextPair != null ){
			return element.nextPair.popup;
		}
		return null;
	}
}
