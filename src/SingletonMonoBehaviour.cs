using UnityEngine;

/// <summary>
/// MonoBehaviour singleton. Instance returns the live component, looking it up among the loaded
/// objects, and makes a GameObject carrying it when there is none. A second copy removes itself in
/// Awake. Whether the object survives scene loads is up to the subclass (DontDestroyOnLoad in
/// LateAwake).
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance = null;

	public static T Instance
	{
		get
		{
			if ((Object)s_instance == null)
			{
				s_instance = null;
				T[] found = FindObjectsOfType<T>();
				if (found != null && found.Length > 0)
				{
					s_instance = found[0];
				}
				else
				{
					GameObject obj = new GameObject(typeof(T).Name);
					T component = obj.AddComponent<T>();
					// Awake has registered it already when the object is active.
					if ((Object)s_instance == null)
					{
						s_instance = component;
					}
				}
			}
			return s_instance;
		}
	}

	/// <summary>
	/// True while a live instance is registered. Does not create one.
	/// </summary>
	public static bool IsExist
	{
		get { return (Object)s_instance != null; }
	}

	protected virtual void Awake()
	{
		if ((Object)s_instance != null && !ReferenceEquals(s_instance, this))
		{
			// A second copy: the first one stays the singleton.
			Destroy(this);
			return;
		}
		s_instance = this as T;
		LateAwake();
	}

	/// <summary>
	/// Called from Awake once this component is the registered instance.
	/// </summary>
	protected virtual void LateAwake()
	{
	}

	protected virtual void OnDestroy()
	{
		if (ReferenceEquals(s_instance, this))
		{
			s_instance = null;
		}
	}
}
