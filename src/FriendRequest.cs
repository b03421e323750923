using UnityEngine;
using Network;
using Network.Api;
using Network.Api.DataModel;

/// <summary>
/// Component with empty Start and Update; it does nothing each frame.
/// </summary>
public class FriendRequest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
