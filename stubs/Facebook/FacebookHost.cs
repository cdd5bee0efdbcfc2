// Stand-in for the Facebook Unity SDK 6.x: the host's settings for the in-memory graph (see FacebookGraph.cs for the file format).
using System;

public static class FacebookHost
{
	/// <summary>The graph file Login reads (once per path; later calls work on the store in memory).
	/// Default from env FACEBOOK_GRAPH_FILE; null = Login fails with an error.</summary>
	public static string graphPath = Environment.GetEnvironmentVariable("FACEBOOK_GRAPH_FILE");

	/// <summary>For tests: signs out, drops the store (the next Login reads the file again) and pending callbacks.</summary>
	public static void Reset()
	{
		FacebookGraph.Reset();
		FacebookCallbackRunner.Clear();
	}
}
