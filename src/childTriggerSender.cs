/*
 * Forwards this object's trigger enters to OnSend when the other collider carries one of the tag
 * names given to SetTagNames.
 */
using UnityEngine;

public class childTriggerSender : MonoBehaviour {
	/// <summary>
	/// Starts as an empty handler, so it can be raised with no subscribers.
	/// </summary>
	public System.Action<Collider> OnSend = (_) => {};

	private string[] triggerTagNames;
	public void SetTagNames( string[] tagNames )
	{
		triggerTagNames = tagNames;
	}

	void OnTriggerEnter( Collider other)
	{
		foreach( string str in triggerTagNames )
		{
			if( other.CompareTag(str) )
			{
				OnSend (other);
				break;
			}
		}
	}
}
