// Stand-in for the Unity player loop: the host (example program, tests) drives the engine through this class only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Screen.width/height (portrait by default).</summary>
		public static int screenWidth = 640, screenHeight = 960;
		/// <summary>What Application.internetReachability answers.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>What Input.mousePosition answers (pixels, origin bottom-left).</summary>
		public static Vector3 mousePosition { get; set; }
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		/// <summary>What Input.GetKey answers.</summary>
		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
		static string prefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
		/// <summary>The PlayerPrefs file (JSON), read on first use, written on each change; null keeps them in memory.
		/// Default from env PLAYERPREFS_FILE.</summary>
		public static string playerPrefsPath { get => prefsPath; set { prefsPath = value; PlayerPrefs.Forget(); } }
		/// <summary>Application.dataPath: env DATA_PATH, else the folder Assets in the working folder.</summary>
		public static string dataPath = Environment.GetEnvironmentVariable("DATA_PATH") ?? Path.GetFullPath("Assets");
		/// <summary>Seeds UnityEngine.Random (default: env RANDOM_SEED, else the clock).</summary>
		public static void SetRandomSeed(int seed) => Random.rng = new System.Random(seed);
		/// <summary>Every Debug line, as written to standard output.</summary>
		public static event Action<string> LogWritten;

		internal static void Write(string line)
		{
			Console.WriteLine(line);
			LogWritten?.Invoke(line);
		}

		/// <summary>One frame: Time advances, pending Starts, Update, coroutines, LateUpdate, end-of-frame destroys.</summary>
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			for (int pass = 0; pass < 100; pass++)
			{
				var ready = MonoBehaviour.live.Where(m => !m.started && m.awoken && m.isActiveAndEnabled).ToArray();
				if (ready.Length == 0) break;
				foreach (var m in ready)
					if (!m.started && !m.destroyed && m.isActiveAndEnabled)
					{
						m.started = true;
						if (Messages.Send(m, "Start") is IEnumerator routine) m.StartCoroutine(routine);
					}
			}
			Broadcast("Update", m => m.started && m.isActiveAndEnabled);
			foreach (var c in Coroutine.running.ToArray())
			{
				if (c.done || !c.Ready) continue;
				if (Object.IsNull(c.owner) || !c.owner.go.activeInHierarchy) c.Stop();
				else c.Advance();
			}
			Broadcast("LateUpdate", m => m.started && m.isActiveAndEnabled);
			var pending = Object.pendingDestroy;
			for (int i = 0; i < pending.Count; i++) Object.DestroyImmediate(pending[i]);
			pending.Clear();
		}

		static void Broadcast(string message, Func<MonoBehaviour, bool> which, bool hasArg = false, object arg = null)
		{
			foreach (var m in MonoBehaviour.live.ToArray())
				if (!m.destroyed && m.awoken && which(m)) Messages.Send(m, message, hasArg, arg);
		}

		/// <summary>OnApplicationPause(paused) to every MonoBehaviour of an active object.</summary>
		public static void ApplicationPause(bool paused) => Broadcast("OnApplicationPause", m => m.go.activeInHierarchy, true, paused);
		public static void ApplicationFocus(bool focused) => Broadcast("OnApplicationFocus", m => m.go.activeInHierarchy, true, focused);
		/// <summary>OnApplicationQuit, then every object is destroyed (OnDisable, OnDestroy).</summary>
		public static void ApplicationQuit()
		{
			Broadcast("OnApplicationQuit", m => m.go.activeInHierarchy);
			DestroyAll();
		}
		/// <summary>OnGUI to active and enabled MonoBehaviours.</summary>
		public static void OnGUI() => Broadcast("OnGUI", m => m.isActiveAndEnabled);

		/// <summary>For tests: destroys every object at once and clears pending work, Time, Input and the
		/// PlayerPrefs cache (re-read from playerPrefsPath on next use); reachability back to the local network.</summary>
		public static void Reset()
		{
			DestroyAll();
			Time.Reset();
			keys.Clear();
			mousePosition = Vector3.zero;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			PlayerPrefs.Forget();
		}

		static void DestroyAll()
		{
			for (int pass = 0; pass < 10 && (GameObject.all.Count > 0 || ScriptableObject.live.Count > 0); pass++)
			{
				foreach (var g in GameObject.all.ToArray())
				{
					var root = g.transform;
					while (root.parentT != null) root = root.parentT;
					Object.DestroyImmediate(root.go);
				}
				foreach (var s in ScriptableObject.live.ToArray()) Object.DestroyImmediate(s);
			}
			Object.pendingDestroy.Clear();
			foreach (var c in Coroutine.running.ToArray()) c.Stop();
		}
	}
}
