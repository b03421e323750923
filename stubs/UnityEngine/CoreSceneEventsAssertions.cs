// Stand-in for Unity (UnityEngine.SceneManagement, UnityEngine.Events, UnityEngine.Assertions): scene loading by
// name/index (made at the end of the frame by Host), UnityAction/UnityEvent, and assertions that log like Unity's.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1,
	}

	public struct Scene
	{
		private readonly string m_name;

		internal Scene(string name)
		{
			m_name = name;
		}

		public string name
		{
			get { return m_name ?? ""; }
		}

		public int buildIndex
		{
			get { return m_name == null ? -1 : Host.BuildScenes.IndexOf(m_name); }
		}

		public bool isLoaded
		{
			get { return m_name != null && m_name == Host.CurrentScene; }
		}

		public bool IsValid()
		{
			return m_name != null;
		}
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Host.RequestSceneLoad(sceneName, mode == LoadSceneMode.Additive);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(Application.SceneNameOf(sceneBuildIndex), LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			LoadScene(Application.SceneNameOf(sceneBuildIndex), mode);
		}

		public static Scene GetActiveScene()
		{
			return new Scene(Host.CurrentScene);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	public abstract class UnityEventBase
	{
		public abstract void RemoveAllListeners();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		private readonly List<UnityAction> m_calls = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			m_calls.Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			m_calls.Remove(call);
		}

		public override void RemoveAllListeners()
		{
			m_calls.Clear();
		}

		public void Invoke()
		{
			foreach (UnityAction a in m_calls.ToArray()) {
				a();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		private readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			m_calls.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			m_calls.Remove(call);
		}

		public override void RemoveAllListeners()
		{
			m_calls.Clear();
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> a in m_calls.ToArray()) {
				a(arg0);
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		private readonly List<UnityAction<T0, T1>> m_calls = new List<UnityAction<T0, T1>>();

		public void AddListener(UnityAction<T0, T1> call)
		{
			m_calls.Add(call);
		}

		public void RemoveListener(UnityAction<T0, T1> call)
		{
			m_calls.Remove(call);
		}

		public override void RemoveAllListeners()
		{
			m_calls.Clear();
		}

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (UnityAction<T0, T1> a in m_calls.ToArray()) {
				a(arg0, arg1);
			}
		}
	}
}

namespace UnityEngine.Assertions
{
	public class AssertionException : Exception
	{
		public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage)
		{
		}
	}

	/// <summary>Unity's assertions: a failure is logged (as an AssertionException) and the code goes on.</summary>
	public static class Assert
	{
		public static bool raiseExceptions = false;

		private static void Fail(string message, string userMessage)
		{
			AssertionException e = new AssertionException(message, userMessage);
			if (raiseExceptions) {
				throw e;
			}
			Debug.LogException(e);
		}

		public static void IsTrue(bool condition)
		{
			IsTrue(condition, null);
		}

		public static void IsTrue(bool condition, string message)
		{
			if (!condition) {
				Fail("Value was False", message);
			}
		}

		public static void IsFalse(bool condition)
		{
			IsFalse(condition, null);
		}

		public static void IsFalse(bool condition, string message)
		{
			if (condition) {
				Fail("Value was True", message);
			}
		}

		public static void IsNull(object value)
		{
			IsNull(value, null);
		}

		public static void IsNull(object value, string message)
		{
			Object o = value as Object;
			bool isNull = value == null || (!ReferenceEquals(o, null) && o == null);
			if (!isNull) {
				Fail("Value was not Null", message);
			}
		}

		public static void IsNotNull(object value)
		{
			IsNotNull(value, null);
		}

		public static void IsNotNull(object value, string message)
		{
			Object o = value as Object;
			bool isNull = value == null || (!ReferenceEquals(o, null) && o == null);
			if (isNull) {
				Fail("Value was Null", message);
			}
		}

		public static void AreEqual<T>(T expected, T actual)
		{
			AreEqual(expected, actual, null);
		}

		public static void AreEqual<T>(T expected, T actual, string message)
		{
			if (!EqualityComparer<T>.Default.Equals(expected, actual)) {
				Fail("Values are not equal.\nExpected: " + expected + " == " + actual, message);
			}
		}

		public static void AreNotEqual<T>(T expected, T actual)
		{
			AreNotEqual(expected, actual, null);
		}

		public static void AreNotEqual<T>(T expected, T actual, string message)
		{
			if (EqualityComparer<T>.Default.Equals(expected, actual)) {
				Fail("Values are equal.\nExpected: " + expected + " != " + actual, message);
			}
		}
	}
}
