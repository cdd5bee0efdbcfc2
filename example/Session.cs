using System;
using System.Globalization;
using System.IO;
using System.Linq;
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
			default:
				output.WriteLine("? unknown command: " + command);
				return;
		}
		Step();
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
