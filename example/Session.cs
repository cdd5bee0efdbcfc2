using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One run of the game on the engine stand-in: the scene, the frames, and the typed commands.
/// The tests drive the game through the same class.
/// </summary>
public class Session
{
	public const float FrameTime = 1f / 60;

	public TextWriter output = Console.Out;
	public bool quit;
	public GameScene scene;
	bool paymentTest;

	/// <summary>Builds the game's scene and runs its first frame: the start screen shows.</summary>
	public static Session StartGame()
	{
		var session = new Session();
		Settings();
		session.scene = GameScene.Build();
		// Unity tells the game it has the focus as it starts.
		EngineHost.ApplicationFocus(true);
		session.Step();
		return session;
	}

	/// <summary>The payment test screen of src/mp instead of the game.</summary>
	public static Session StartPaymentTest()
	{
		var session = new Session { paymentTest = true };
		Settings();
		PaymentTestScene.Build();
		session.Step();
		return session;
	}

	static void Settings()
	{
		EngineHost.Reset();
		FacebookHost.Reset();
		var seed = Environment.GetEnvironmentVariable("RANDOM_SEED");
		if (seed != null)
		{
			EngineHost.SetRandomSeed(int.Parse(seed, CultureInfo.InvariantCulture));
		}
	}

	/// <summary>One frame, with the OnGUI pass Unity runs after it.</summary>
	public void Step()
	{
		EngineHost.Step(FrameTime);
		EngineHost.OnGUI();
	}

	public void Wait(float seconds)
	{
		for (int frame = Mathf.RoundToInt(seconds / FrameTime); frame > 0 && !quit; frame--)
		{
			Step();
		}
	}

	/// <summary>Runs one command; every command but wait and quit is followed by one frame.</summary>
	public void Execute(string line)
	{
		var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return;
		}
		try
		{
			Run(words[0], words.Skip(1).ToArray(), line);
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			output.WriteLine("? " + line.Trim() + ": " + e.Message);
		}
	}

	void Run(string command, string[] args, string line)
	{
		switch (command)
		{
			case "wait":
				Wait(Number(args[0]));
				return;
			case "quit":
				EngineHost.ApplicationQuit();
				quit = true;
				return;
			case "screen":
				if (paymentTest)
				{
					foreach (var each in GUIHost.lastFrame)
					{
						output.WriteLine(each);
					}
				}
				else
				{
					ScreenPrinter.Print(output);
				}
				return;
			case "click":
				if (paymentTest)
				{
					var text = string.Join(" ", args);
					if (!GUIHost.Click(text))
					{
						GUIHost.Choose(text);
					}
				}
				else
				{
					dfInputHost.Click(Find(args[0]));
				}
				break;
			case "press":
			case "move":
			case "release":
				var point = new Vector2(Number(args[1]), Number(args[2]));
				EngineHost.mousePosition = point;
				var control = Find(args[0]);
				if (command == "press") dfInputHost.Press(control, point);
				else if (command == "move") dfInputHost.Move(control, point);
				else dfInputHost.Release(control, point);
				break;
			case "dragdrop":
				dfInputHost.DragDrop(Find(args[0]), Find(args[1]));
				break;
			case "type":
				var typed = line.Trim().Substring(command.Length).Trim();
				var field = args[0];
				if (paymentTest)
				{
					// A caption may have several words: the longest leading words that begin a line of the screen.
					field = Enumerable.Range(1, args.Length - 1).Select(n => string.Join(" ", args.Take(n)))
						.LastOrDefault(each => GUIHost.lastFrame.Any(l => l.StartsWith(each + " "))) ?? field;
				}
				typed = typed.Substring(field.Length).Trim();
				if (paymentTest)
				{
					GUIHost.Type(field, typed);
				}
				else
				{
					dfInputHost.Type(Find(args[0]) as dfTextbox, typed);
				}
				break;
			case "pause":
				EngineHost.ApplicationPause(true);
				break;
			case "resume":
				EngineHost.ApplicationPause(false);
				break;
			case "focus":
				EngineHost.ApplicationFocus(args[0] == "on");
				break;
			case "offline":
				EngineHost.internetReachability = NetworkReachability.NotReachable;
				break;
			case "online":
				EngineHost.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "menu":
				Menu(args);
				break;
			default:
				output.WriteLine("? unknown command: " + command);
				return;
		}
		Step();
	}

	/// <summary>
	/// As the editor's context menu: runs the item (the words after the object's name) on each component of the
	/// object named by the first words that has it, or on the level asset of that name; an active object first.
	/// A parameter (a callback) gets one that does nothing.
	/// </summary>
	void Menu(string[] words)
	{
		for (int n = 1; n < words.Length; n++)
		{
			var name = string.Join(" ", words.Take(n));
			var item = string.Join(" ", words.Skip(n));
			var found = Resources.FindObjectsOfTypeAll<UnityEngine.Object>().Where(each => each.name == name && (each is GameObject || each is ScriptableObject))
				.OrderBy(each => !(each is GameObject && ((GameObject)each).activeInHierarchy))
				.Select(each => each is GameObject ? ((GameObject)each).GetComponents<Component>() : new UnityEngine.Object[] { each })
				.Select(targets => targets.Select(target => new { target, method = ContextMenuMethod(target.GetType(), item) }).Where(each => each.method != null).ToList())
				.FirstOrDefault(each => each.Count > 0);
			if (found == null)
			{
				continue;
			}
			foreach (var each in found)
			{
				output.WriteLine("menu " + each.target.GetType().Name + ": " + item);
				try
				{
					each.method.Invoke(each.target, each.method.GetParameters().Select(parameter => NoOp(parameter.ParameterType)).ToArray());
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
			}
			return;
		}
		throw new ArgumentException("no object with that context-menu item");
	}

	/// <summary>A callback of that delegate type that does nothing.</summary>
	static object NoOp(Type type)
	{
		var arguments = type.GetMethod("Invoke").GetParameters().Select(each => Expression.Parameter(each.ParameterType));
		return Expression.Lambda(type, Expression.Empty(), arguments).Compile();
	}

	static MethodInfo ContextMenuMethod(Type type, string item)
	{
		for (; type != null; type = type.BaseType)
		{
			var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(each => each.GetCustomAttributes<ContextMenu>().Any(attribute => attribute.menuItem == item));
			if (method != null)
			{
				return method;
			}
		}
		return null;
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The control of that name a player can see (enabled first), else any control of that name:
	/// dfGUI then says why it ignores the input.
	/// </summary>
	public static dfControl Find(string name)
	{
		var matches = UnityEngine.Object.FindObjectsOfType<dfControl>().Where(each => each.name == name).ToList();
		return matches.FirstOrDefault(each => each.GetIsVisibleInHierarchy() && each.GetIsEnabledInHierarchy())
			?? matches.FirstOrDefault(each => each.GetIsVisibleInHierarchy())
			?? matches.FirstOrDefault();
	}
}
