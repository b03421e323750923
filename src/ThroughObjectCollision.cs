/*
 * When a collider enters whose parent's name contains "enemy", it asks the through-mark panel,
 * found at Start by its fixed hierarchy path, to generate a mark there.
 */
using UnityEngine;

public class ThroughObjectCollision : MonoBehaviour {

	ThroughMarkManager markManager;

	// Use this for initialization
	void Start () {
		markManager = GameObject.Find("UI Root (2D)/Camera/Center/ThroughMarkPanel").GetComponent<ThroughMarkManager>();
	}
	
	void OnTriggerEnter( Collider other )
	{
		if( other.transform.parent.name.Contains("enemy") )
		{
			markManager.Generate(other.transform.position);
		}
	}
}
