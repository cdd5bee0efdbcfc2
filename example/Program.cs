using System;

/// <summary>
/// The host program: plays Unity's part. It builds the scene in code, runs frames at 60 per second
/// and reads one command a line from standard input (see README). `mp` as the first argument starts
/// the payment test screen instead of the game.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		var session = args.Length > 0 && args[0] == "mp" ? Session.StartPaymentTest() : Session.StartGame();
		string line;
		while (!session.quit && (line = Console.ReadLine()) != null)
		{
			session.Execute(line);
		}
		return 0;
	}
}
