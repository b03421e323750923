using UnityEngine;

/// <summary>
/// Base of the game objects that take part in the run game and the menus (AreaManager, BossManager,
/// Objectbase, CharacterBase, MenuController ...).
/// Each frame alwaysProc runs, and normalProc runs only while the Controller is not locked (pause,
/// popups, scene changes lock it). init runs once before the first frame and can be called again by
/// a subclass to reset the object.
/// </summary>
public class GameBase : MonoBehaviour
{
	/// <summary>
	/// The boot Controller. Set in Awake; subclasses may set it again.
	/// </summary>
	protected Controller controller;

	/// <summary>
	/// Set by subclasses once their model or data has finished loading.
	/// </summary>
	protected bool isLoad = false;

	public bool IsLoad
	{
		get { return isLoad; }
	}

	protected virtual void Awake()
	{
		controller = Controller.getInstance();
	}

	protected virtual void Start()
	{
		init();
	}

	protected virtual void Update()
	{
		alwaysProc();
		// Game logic stops while the controller is locked; alwaysProc keeps running.
		if (controller == null)
		{
			controller = Controller.getInstance();
		}
		if (controller == null || !controller.is_lock)
		{
			normalProc();
		}
	}

	/// <summary>
	/// Resets the object to its starting state.
	/// </summary>
	protected virtual void init()
	{
	}

	/// <summary>
	/// Runs every frame, locked or not.
	/// </summary>
	protected virtual void alwaysProc()
	{
	}

	/// <summary>
	/// Runs every frame while the controller is not locked.
	/// </summary>
	protected virtual void normalProc()
	{
	}
}
