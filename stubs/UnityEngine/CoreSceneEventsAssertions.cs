// Stand-in for Unity (UnityEngine.SceneManagement, UnityEngine.Events, UnityEngine.Assertions): UnityAction<T0> and
// UnityEvent<T0>; src imports the scene-management and assertion namespaces (TitleScene.cs, Icon/*) but calls nothing in them.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		private readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> a in m_calls.ToArray()) {
				a(arg0);
			}
		}
	}
}

namespace UnityEngine.Assertions
{
}
