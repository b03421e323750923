/// <summary>
/// Plain (non-MonoBehaviour) singleton. The one instance is made on the first access of Instance,
/// instance or GetInstance and kept for the rest of the run.
/// </summary>
public class SingletonBase<T> where T : class, new()
{
	private static T s_instance = null;
	private static readonly object s_lock = new object();

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				lock (s_lock)
				{
					if (s_instance == null)
					{
						s_instance = new T();
					}
				}
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Same object as Instance (lower-case spelling used by some callers).
	/// </summary>
	public static T instance
	{
		get { return Instance; }
	}

	public static T GetInstance()
	{
		return Instance;
	}

}

namespace Belvonix
{
	/// <summary>
	/// The same singleton reached through the Belvonix namespace; it shares the global one's
	/// instance, so Belvonix.SingletonBase&lt;X&gt;.Instance and SingletonBase&lt;X&gt;.Instance are
	/// one object.
	/// </summary>
	public class SingletonBase<T> : global::SingletonBase<T> where T : class, new()
	{
	}
}
