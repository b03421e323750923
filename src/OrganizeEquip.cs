/*
 * Declares a component class that has no members of its own.
 */
using UnityEngine;
using Network.Api.DataModel; 

public class OrganizeEquip : MonoBehaviour {
	
}
