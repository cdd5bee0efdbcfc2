// Stand-in for UnityEngine.MonoBehaviour, ScriptableObject, YieldInstruction, WaitForSeconds and Coroutine (engine
// core): the script life cycle, messages found by reflection, and coroutines run by EngineHost.Step after Update.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
		internal bool awoken, started, enabledFired;
		internal List<Coroutine> coroutines;

		internal override void OnAttached() => live.Add(this);
		internal override void OnDetached() => live.Remove(this);

		/// <summary>Awake once, then OnEnable if enabled (the object is active in hierarchy).</summary>
		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Messages.Send(this, "Awake");
				if (destroyed || !go.activeInHierarchy) return;
			}
			if (enabledValue && !enabledFired) { enabledFired = true; Messages.Send(this, "OnEnable"); }
		}
		/// <summary>The object left the active hierarchy (or is being destroyed): OnDisable, coroutines stop.</summary>
		internal void Sleep()
		{
			if (enabledFired) { enabledFired = false; Messages.Send(this, "OnDisable"); }
			StopAllCoroutines();
		}
		internal override void EnabledChanged()
		{
			if (go == null || !awoken || !go.activeInHierarchy) return;
			if (enabledValue && !enabledFired) { enabledFired = true; Messages.Send(this, "OnEnable"); }
			else if (!enabledValue && enabledFired) { enabledFired = false; Messages.Send(this, "OnDisable"); }
		}

		/// <summary>Runs the routine to its first yield now; the rest after Update of later frames. Refused (null, an error
		/// line) when the object is inactive.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: the routine is null"); return null; }
			if (go == null || destroyed || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}
		public void StopCoroutine(IEnumerator routine)
		{
			if (coroutines != null && routine != null)
				foreach (var c in coroutines.ToArray()) if (c.routine == routine) c.Stop();
		}
		public void StopAllCoroutines()
		{
			if (coroutines != null) foreach (var c in coroutines.ToArray()) c.Stop();
		}
	}

	public class ScriptableObject : Object
	{
		internal static readonly List<ScriptableObject> live = new List<ScriptableObject>();
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		/// <summary>Awake and OnEnable run before it returns.</summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.Created();
			return so;
		}
		internal void Created()
		{
			live.Add(this);
			Messages.Send(this, "Awake");
			Messages.Send(this, "OnEnable");
		}
		internal override void DestroyNow()
		{
			Messages.Send(this, "OnDisable");
			Messages.Send(this, "OnDestroy");
			destroyed = true;
			live.Remove(this);
		}
	}

	public class YieldInstruction { }

	/// <summary>Resumes the coroutine on the first frame at which the scaled time has advanced by seconds.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine. What it may yield: null or anything else (next frame), WaitForSeconds, a Coroutine
	/// or an IEnumerator (run as a nested coroutine; waits for its end), or an object with a public bool keepWaiting
	/// property (found by reflection: waits while it is true, as Unity's CustomYieldInstruction).</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly Dictionary<Type, PropertyInfo> keepWaiting = new Dictionary<Type, PropertyInfo>();
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		object wait;
		double until;
		int frame;
		Coroutine waiter, nested;

		Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine(owner, routine);
			running.Add(c);
			(owner.coroutines ??= new List<Coroutine>()).Add(c);
			c.Advance();
			return c;
		}

		internal bool Ready => frame < Time.frameCount && (wait switch {
			null => true,
			WaitForSeconds _ => Time.now + 1e-5 >= until,
			Coroutine c => c.done,
			_ => !KeepWaiting(wait)
		});

		/// <summary>Runs to the next yield that has to wait.</summary>
		internal void Advance()
		{
			while (true)
			{
				object y;
				try
				{
					if (!routine.MoveNext()) { Finish(); return; }
					y = routine.Current;
				}
				catch (Exception e) { Debug.LogException(e); Finish(); return; }
				if (done) return;
				frame = Time.frameCount;
				wait = y;
				nested = null;
				switch (y)
				{
					case WaitForSeconds w: until = Time.now + w.seconds; return;
					case Coroutine c:
						if (c.done) continue;
						c.waiter = this;
						return;
					case YieldInstruction _: wait = null; return;
				}
				if (y == null || KeepWaitingProperty(y.GetType()) != null || !(y is IEnumerator inner)) return;
				var child = Start(owner, inner);
				if (child.done) continue;
				nested = child;
				wait = child;
				child.waiter = this;
				return;
			}
		}

		void Finish()
		{
			Remove();
			var w = waiter;
			waiter = null;
			if (w != null && !w.done && w.wait == this && !Object.IsNull(w.owner) && w.owner.go.activeInHierarchy) { w.wait = null; w.Advance(); }
		}
		void Remove()
		{
			done = true;
			running.Remove(this);
			owner.coroutines?.Remove(this);
		}
		internal void Stop()
		{
			if (done) return;
			Remove();
			nested?.Stop();
		}

		static PropertyInfo KeepWaitingProperty(Type t)
		{
			if (!keepWaiting.TryGetValue(t, out var p))
			{
				p = t.GetProperty("keepWaiting", BindingFlags.Instance | BindingFlags.Public);
				keepWaiting[t] = p = p?.PropertyType == typeof(bool) ? p : null;
			}
			return p;
		}
		static bool KeepWaiting(object o)
		{
			var p = KeepWaitingProperty(o.GetType());
			try { return p != null && (bool)p.GetValue(o); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); return false; }
		}
	}

	/// <summary>Unity messages: the most-derived method of that name, any visibility, with no parameter or one; cached per type.
	/// An exception thrown by it is logged and the caller goes on.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), (MethodInfo none, MethodInfo one)> cache = new Dictionary<(Type, string), (MethodInfo, MethodInfo)>();

		internal static object Send(Object target, string name, bool hasArg = false, object arg = null)
		{
			var key = (target.GetType(), name);
			if (!cache.TryGetValue(key, out var r))
			{
				for (var t = key.Item1; t != null && t != typeof(Object) && r.none == null && r.one == null; t = t.BaseType)
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition)
						{
							var n = m.GetParameters().Length;
							if (n == 0) r.none ??= m; else if (n == 1) r.one ??= m;
						}
				cache[key] = r;
			}
			var method = hasArg ? r.one ?? r.none : r.none ?? r.one;
			if (method == null) return null;
			try { return method.Invoke(target, method == r.none ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}
	}
}
