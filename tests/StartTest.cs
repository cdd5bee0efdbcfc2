/*
 * Walks a fresh session from the start window through the map into level one, and checks a chain
 * entry after three seconds.
 */
using Xunit;

public class StartTest : GameTest
{
	[Fact]
	public void TypedSessionReachesTheMapAndStartsLevelOne()
	{
		Assert.Contains("window StartWindow [Start]", Screen());
		Run("click PlayButton");
		Assert.Contains("window MapWindow [Map]", Screen());
		StartLevel(1);
		Run("wait 3");
		var screen = Screen();
		Assert.Contains("window GameWindow [Game]", screen);
		Assert.Matches("chain 1: \\w+ [0-9.]+ ", screen);
	}
}
