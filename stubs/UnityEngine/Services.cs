// Stand-in for UnityEngine's static services (engine core): Debug (standard output), Application, Input and Screen
// (answered by EngineHost), PlayerPrefs (a JSON file), Random (seedable) and Time (advanced by EngineHost.Step).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>One line each on standard output (and EngineHost.LogWritten): errors prefixed "Error: ".</summary>
	public static class Debug
	{
		public static void Log(object message) => EngineHost.Write(Text(message));
		public static void LogError(object message) => EngineHost.Write("Error: " + Text(message));
		/// <summary>One line (type, message, innermost frame); the full stack goes to standard error.</summary>
		public static void LogException(Exception exception)
		{
			var frame = exception.StackTrace?.Split('\n')[0].Trim();
			EngineHost.Write("Error: " + exception.GetType().Name + ": " + exception.Message + (frame == null ? "" : " (" + frame + ")"));
			Console.Error.WriteLine(exception);
		}
		static string Text(object message) => message == null ? "Null" : message.ToString();
	}

	public sealed class Application
	{
		public static NetworkReachability internetReachability => EngineHost.internetReachability;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static string dataPath => EngineHost.dataPath;
		/// <summary>Logs a line; the host decides when to stop.</summary>
		public static void Quit() => Debug.Log("Application.Quit");
	}

	public static class Input
	{
		public static Vector3 mousePosition => EngineHost.mousePosition;
		public static bool GetKey(KeyCode key) => EngineHost.keys.Contains(key);
	}

	public sealed class Screen
	{
		public static int width => EngineHost.screenWidth;
		public static int height => EngineHost.screenHeight;
	}

	/// <summary>Kept in the JSON file EngineHost.playerPrefsPath (read on first use, written on each change); ints and
	/// strings are separate, as in Unity (a key set as one type reads as the default of the other).</summary>
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store store;
		static Store S
		{
			get
			{
				if (store != null) return store;
				store = new Store();
				var path = EngineHost.playerPrefsPath;
				try { if (path != null && File.Exists(path)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? store; }
				catch (Exception e) { Debug.LogError("PlayerPrefs: cannot read " + path + ": " + e.Message); }
				return store;
			}
		}
		internal static void Forget() => store = null;

		public static void SetInt(string key, int value) { DeleteKey(key, false); S.ints[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetString(string key, string value) { DeleteKey(key, false); S.strings[key] = value ?? ""; Save(); }
		public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
		public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.strings.ContainsKey(key);
		public static void DeleteKey(string key) => DeleteKey(key, true);
		static void DeleteKey(string key, bool save)
		{
			if ((S.ints.Remove(key) | S.strings.Remove(key)) && save) Save();
		}
		public static void Save()
		{
			var path = EngineHost.playerPrefsPath;
			if (path == null) return;
			try
			{
				var dir = Path.GetDirectoryName(Path.GetFullPath(path));
				if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
				File.WriteAllText(path, JsonSerializer.Serialize(S));
			}
			catch (Exception e) { Debug.LogError("PlayerPrefs: cannot write " + path + ": " + e.Message); }
		}
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random(int.TryParse(Environment.GetEnvironmentVariable("RANDOM_SEED"), out var seed) ? seed : Environment.TickCount);
		/// <summary>min inclusive, max exclusive (min when max &lt;= min).</summary>
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		/// <summary>Both ends inclusive.</summary>
		public static float Range(float min, float max) => min + value * (max - min);
		/// <summary>0..1, both inclusive.</summary>
		public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));
	}

	/// <summary>Advanced by EngineHost.Step: deltaTime = step × timeScale (simulated, not the wall clock).</summary>
	public static class Time
	{
		internal static double now;
		static float scale = 1;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get => scale; set => scale = Math.Max(0, value); }

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = step * scale;
			now += deltaTime;
		}
		internal static void Reset()
		{
			now = 0;
			deltaTime = unscaledDeltaTime = 0;
			frameCount = 0;
			scale = 1;
		}
	}
}
