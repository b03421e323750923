// Stand-in for Unity (UnityEngine): MonoBehaviour — the script messages in Unity's order, coroutines and
// Invoke; YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_onEnableCalled;
		internal bool m_started;
		internal bool m_destroyCalled;
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		internal readonly List<Host.InvokeEntry> m_invokes = new List<Host.InvokeEntry>();

		internal override void OnEnabledChanged()
		{
			RefreshState();
		}

		/// <summary>Brings the behaviour's messages up to date with its active/enabled state.</summary>
		internal void RefreshState()
		{
			if (m_destroyed || m_gameObject == null) {
				return;
			}
			bool active = m_gameObject.activeInHierarchy;
			if (active && !m_awoken) {
				m_awoken = true;
				Messages.Call(this, "Awake");
				if (m_destroyed || m_gameObject == null) {
					return;
				}
				active = m_gameObject.activeInHierarchy;
			}
			bool want = active && enabled && m_awoken;
			if (want && !m_onEnableCalled) {
				m_onEnableCalled = true;
				Messages.Call(this, "OnEnable");
			} else if (!want && m_onEnableCalled) {
				m_onEnableCalled = false;
				Messages.Call(this, "OnDisable");
			}
			if (!m_gameObject.activeInHierarchy) {
				StopAllCoroutines();
			}
		}

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutineNamed(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) {
				m = Messages.Find(GetType(), methodName, -1);
			}
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try {
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
				routine = (IEnumerator)m.Invoke(this, args);
			} catch (TargetInvocationException e) {
				Host.ReportException(e.InnerException ?? e);
				return null;
			}
			return StartCoroutineNamed(routine, methodName);
		}

		private Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
		{
			if (routine == null) {
				return null;
			}
			if (m_destroyed || m_gameObject == null || !m_gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			m_coroutines.Add(c);
			Host.AddCoroutine(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in m_coroutines.ToArray()) {
				if (c.m_root == routine) {
					c.Stop();
				}
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_owner == this) {
				routine.Stop();
			}
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in m_coroutines.ToArray()) {
				if (c.m_methodName == methodName) {
					c.Stop();
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_coroutines.ToArray()) {
				c.Stop();
			}
		}

		// ---- invoke ----

		public void Invoke(string methodName, float time)
		{
			Host.AddInvoke(this, methodName, time, -1f);
		}

		public void CancelInvoke()
		{
			foreach (Host.InvokeEntry e in m_invokes.ToArray()) {
				e.Cancel();
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_root;
		internal readonly string m_methodName;
		private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		private object m_wait;
		private int m_resumeFrame;
		private double m_resumeTime;
		internal int m_endOfFrameTarget = -1;
		private List<Coroutine> m_waiters;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner;
			m_root = routine;
			m_methodName = methodName;
			m_stack.Push(routine);
		}

		internal void Stop()
		{
			if (m_done) {
				return;
			}
			m_done = true;
			m_stack.Clear();
			m_owner.m_coroutines.Remove(this);
		}

		internal bool WaitsForEndOfFrame
		{
			get { return !m_done && m_wait is WaitForEndOfFrame; }
		}

		/// <summary>True when the coroutine may run its next step now (in the coroutine phase after Update).</summary>
		internal bool IsReady()
		{
			if (m_done || m_wait is WaitForEndOfFrame || m_wait is WaitForFixedUpdate) {
				return false;
			}
			if (Host.FrameCount < m_resumeFrame) {
				return false;
			}
			object w = m_wait;
			if (w is WaitForSeconds) {
				return Time.timeExact >= m_resumeTime - 1e-6;
			}
			if (w is Coroutine) {
				return ((Coroutine)w).m_done;
			}
			if (w is WWW) {
				return ((WWW)w).isDone;
			}
			if (w is AsyncOperation) {
				return ((AsyncOperation)w).isDone;
			}
			if (w is CustomYieldInstruction) {
				bool keep;
				try {
					keep = ((CustomYieldInstruction)w).keepWaiting;
				} catch (Exception e) {
					Host.ReportException(e);
					Stop();
					return false;
				}
				return !keep;
			}
			return true;
		}

		internal bool IsReadyForFixedUpdate()
		{
			return !m_done && m_wait is WaitForFixedUpdate && Host.FrameCount >= m_resumeFrame;
		}

		/// <summary>Runs the routine until its next yield, handling nested routines.</summary>
		internal void Step()
		{
			m_wait = null;
			while (!m_done) {
				if (!Object.IsAlive(m_owner) || m_owner.m_gameObject == null || !m_owner.m_gameObject.activeInHierarchy) {
					Stop();
					return;
				}
				IEnumerator top = m_stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Host.ReportException(e);
					Stop();
					return;
				}
				if (m_done) {
					return;
				}
				if (!more) {
					m_stack.Pop();
					if (m_stack.Count == 0) {
						m_done = true;
						m_owner.m_coroutines.Remove(this);
						ResumeWaiters();
						return;
					}
					continue;
				}
				object current = top.Current;
				IEnumerator nested = current as IEnumerator;
				if (nested != null && !(current is CustomYieldInstruction)) {
					m_stack.Push(nested);
					continue;
				}
				if (current is Coroutine && ((Coroutine)current).m_done) {
					continue;
				}
				m_wait = current;
				m_resumeFrame = Host.FrameCount + 1;
				if (current is Coroutine) {
					Coroutine child = (Coroutine)current;
					if (child.m_waiters == null) {
						child.m_waiters = new List<Coroutine>();
					}
					child.m_waiters.Add(this);
				}
				if (current is WaitForSeconds) {
					m_resumeTime = Time.timeExact + ((WaitForSeconds)current).m_Seconds;
				} else if (current is WaitForEndOfFrame) {
					m_endOfFrameTarget = Host.InEndOfFrame ? Host.FrameCount + 1 : Host.FrameCount;
				} else if (current is CustomYieldInstruction || current is WWW || current is AsyncOperation) {
					// Checked again on the next frame, like Unity.
				}
				return;
			}
		}

		/// <summary>Like Unity, a routine waiting on this one goes on as soon as this one ends.</summary>
		private void ResumeWaiters()
		{
			if (m_waiters == null) {
				return;
			}
			Coroutine[] waiters = m_waiters.ToArray();
			m_waiters = null;
			foreach (Coroutine w in waiters) {
				if (!w.m_done && ReferenceEquals(w.m_wait, this)) {
					w.Step();
				}
			}
		}

		internal void ResumeFromEndOfFrame()
		{
			if (m_done || !(m_wait is WaitForEndOfFrame) || m_endOfFrameTarget > Host.FrameCount) {
				return;
			}
			Step();
		}
	}

	internal static class Messages
	{
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>Finds an instance method by name anywhere in the class chain, any access; paramCount -1 = any.</summary>
		internal static MethodInfo Find(Type type, string name, int paramCount)
		{
			(Type, string, int) key = (type, name, paramCount);
			MethodInfo found;
			lock (s_cache) {
				if (s_cache.TryGetValue(key, out found)) {
					return found;
				}
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethodDefinition) {
						continue;
					}
					int n = m.GetParameters().Length;
					if (paramCount < 0 ? n <= 1 : n == paramCount) {
						found = m;
						break;
					}
				}
				if (found != null) {
					break;
				}
			}
			lock (s_cache) {
				s_cache[key] = found;
			}
			return found;
		}

		/// <summary>Calls a parameterless message; an IEnumerator result starts as a coroutine. Returns whether it exists.</summary>
		internal static bool Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, 0);
			if (m == null) {
				return false;
			}
			Invoke(mb, m, null);
			return true;
		}

		internal static bool CallWith(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Find(mb.GetType(), name, 1);
			if (m == null) {
				m = Find(mb.GetType(), name, 0);
				if (m == null) {
					return false;
				}
				Invoke(mb, m, null);
				return true;
			}
			Invoke(mb, m, new object[] { arg });
			return true;
		}

		internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			object result;
			try {
				if (args == null && m.GetParameters().Length == 1) {
					args = new object[] { null };
				}
				result = m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				Host.ReportException(e.InnerException ?? e);
				return;
			} catch (ArgumentException e) {
				Host.ReportException(e);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && Object.IsAlive(mb) && mb.gameObject.activeInHierarchy) {
				mb.StartCoroutine(routine);
			}
		}

		/// <summary>SendMessage to every script of one object.</summary>
		internal static bool SendToObject(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.m_components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !Object.IsAlive(mb)) {
					continue;
				}
				if (value == null ? (Call(mb, name) || CallWith(mb, name, null)) : CallWith(mb, name, value)) {
					received = true;
				}
			}
			return received;
		}
	}
}
