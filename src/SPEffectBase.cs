/*
 * Base for run-game effect behaviours: Awake finds RunGame on the RunGameController object and
 * Start fetches the Controller, so overrides must call these base methods.
 */
using UnityEngine;
public class SPEffectBase : MonoBehaviour 
{
	//=========================================================================
	protected Controller controller;
	protected RunGame runGame;
	//=========================================================================

	protected virtual void Awake()
	{
		this.runGame = GameObject.Find("RunGameController").GetComponent< RunGame >();
	}
	protected virtual void Start()
	{
		this.controller = Controller.getInstance();
	}
	protected virtual void Update()
	{
	}
}
