using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test through the scene the example builds: the game starts at the start screen, commands run
/// as typed, and what the game logs and what the screen shows can be read back.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly Session session;
	protected readonly List<string> log = new List<string>();
	readonly StringWriter output = new StringWriter();

	protected GameTest(string graphPath = null)
	{
		EngineHost.playerPrefsPath = null;
		FacebookHost.graphPath = graphPath;
		EngineHost.LogWritten += log.Add;
		EngineHost.SetRandomSeed(1);
		session = Session.StartGame();
		session.output = output;
	}

	public virtual void Dispose()
	{
		EngineHost.LogWritten -= log.Add;
		EngineHost.Reset();
		DropHandlersOfDestroyedObjects();
	}

	/// <summary>
	/// The game's components subscribe to static events without unsubscribing (Unity never reloads its
	/// scene); the next test's scene starts without the handlers of the objects this one destroyed.
	/// </summary>
	static void DropHandlersOfDestroyedObjects()
	{
		var fields = typeof(PlayerData).Assembly.GetTypes().Where(type => !type.ContainsGenericParameters)
			.SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(field => field.FieldType.IsSubclassOf(typeof(Delegate)));
		foreach (var field in fields)
		{
			var handlers = field.GetValue(null) as Delegate;
			if (handlers != null)
			{
				field.SetValue(null, handlers.GetInvocationList().Where(each => !(each.Target is UnityEngine.Object) || (UnityEngine.Object)each.Target != null)
					.Aggregate((Delegate)null, Delegate.Combine));
			}
		}
	}

	/// <summary>Runs each command as typed.</summary>
	protected void Run(params string[] commands)
	{
		foreach (var each in commands)
		{
			session.Execute(each);
		}
	}

	/// <summary>What the `screen` command prints now.</summary>
	protected string Screen()
	{
		output.GetStringBuilder().Clear();
		session.Execute("screen");
		return output.ToString();
	}

	/// <summary>From the start screen through the map into level n, tutorial pages closed.</summary>
	protected void StartLevel(int n)
	{
		Run("click PlayButton", "click Level" + n, "click StartLevelButton");
		while (Screen().Contains("window TutorialWindow"))
		{
			Run("wait 3.1", "click TutorialOkButton", "wait 0.1");
		}
	}

	protected bool Logged(string text)
	{
		return log.Any(each => each.Contains(text));
	}
}
