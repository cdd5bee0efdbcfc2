using System.Linq;
using Xunit;

/// <summary>
/// Jobs 3 and 4 (issue 6): the puzzle level (3) and the recipe level (4), unlocked as a saved game holds them.
/// Shots are taps on the game input at screen points read from `screen` (seed 1).
/// </summary>
public class PuzzleRecipeTests : GameTest
{
	public PuzzleRecipeTests()
	{
		var saved = new PlayerData.DataStorage();
		saved.Deserialize("{\"unlockedLevel\":4}");
		session.scene.playerData.SetDataStorage(saved);
	}

	void Shoot(int x, int y, string wait = "1")
	{
		Run("press GameInput " + x + " " + y, "release GameInput " + x + " " + y, "wait " + wait);
	}

	void Swap()
	{
		Shoot(320, 96, "0.2");
	}

	/// <summary>The puzzle queue's balls, head first, by colour.</summary>
	string Queue()
	{
		return string.Join(",", Screen().Split('\n').Where(each => each.Contains("sprite QueueBallSprite")).Select(each => each.Substring(each.LastIndexOf('_') + 1)));
	}

	[Fact]
	public void PuzzleDealsBatchesShowsTheQueueAndWinsWithThreeStarsAndTheLifeBack()
	{
		StartLevel(3);
		Run("wait 3.5");
		Assert.Equal("red,green", Queue());
		Shoot(239, 822);
		Assert.Equal("green", Queue());
		// The last gun ball clears the batch: both providers deal their next one.
		Shoot(174, 812, "1.5");
		Assert.Equal("blue,yellow,red", Queue());
		Run("wait 9");
		Shoot(296, 825, "1.5");
		Shoot(468, 812, "1.5");
		Shoot(181, 813, "3");
		Assert.Contains("window WinWindow", Screen());
		Assert.Equal(3, session.scene.playerData.GetLevelStars(3));
		Assert.Equal(5, session.scene.playerData.GetLives());
	}

	[Theory]
	[InlineData(false, 239, 822, 630, 300)] // the last ball flies off the screen
	[InlineData(true, 239, 822, 129, 803)]  // green in among the reds, then the last (red) among the greens: no run
	[InlineData(false, 60, 784, 203, 817)]  // red behind the greens, then the last makes a run with reds left on both sides
	public void PuzzleIsLostWhenTheLastGunBallFails(bool swap, int x1, int y1, int x2, int y2)
	{
		StartLevel(3);
		Run("wait 3.5");
		if (swap)
		{
			Swap();
		}
		Shoot(x1, y1);
		Shoot(x2, y2, "2");
		Assert.Contains("window LoseWindow", Screen());
		Assert.False(Logged("Statistics: Win"));
	}

	/// <summary>Level 4 until its first plate leads the chain: the greens ahead shot away, a red gone in among the reds.</summary>
	void RecipeToFirstPlate()
	{
		StartLevel(4);
		Run("wait 3.5");
		Assert.Contains("label RecipeCounter: \"0/2\"", Screen());
		Shoot(95, 856);
		Swap();
		Shoot(70, 790, "2");
	}

	[Fact]
	public void RecipePlateFilledInOrderCountsOnTheCounter()
	{
		RecipeToFirstPlate();
		Swap();
		Shoot(165, 900);
		Assert.Contains("label RecipeCounter: \"0/2\"", Screen());
		Shoot(215, 906);
		Assert.Contains("label RecipeCounter: \"1/2\"", Screen());
		Assert.True(Logged("[sound] recipeComplete"));
	}

	[Fact]
	public void AWrongBallSpoilsThePlate()
	{
		RecipeToFirstPlate();
		Run("wait 0.2");
		// Green first spoils it; red, red, red, then green would have filled it otherwise.
		foreach (var shot in new[] { new[] { 165, 900 }, new[] { 213, 906 }, new[] { 262, 910 }, new[] { 311, 912 }, new[] { 362, 912 } })
		{
			Shoot(shot[0], shot[1]);
			Assert.Contains("label RecipeCounter: \"0/2\"", Screen());
		}
		Assert.False(Logged("[sound] recipeComplete"));
	}

	[Theory]
	[InlineData(RecipeLevelInfo.FinishingCondition.LimitedPlates, 0, "Win", 1)]  // spawning stops at the plate limit, the board empties, the target (0 >= 0, one star) is met
	[InlineData(RecipeLevelInfo.FinishingCondition.LimitedPlates, 1, "Lose", 0)] // it empties short of the target
	[InlineData(RecipeLevelInfo.FinishingCondition.LimitedFails, 0, "Lose", 0)]  // an unfilled plate reaching the hole is a fail, one the limit
	public void RecipeEndsByItsLimits(RecipeLevelInfo.FinishingCondition condition, int target, string result, int stars)
	{
		var level = (RecipeLevelInfo)session.scene.levels[3];
		level.finishingCondition = condition;
		level.oneStar = target;
		level.plateLimit = 1;
		level.ballSpeed = 4;
		StartLevel(4);
		string screen = "";
		for (int i = 0; i < 40 && !screen.Contains("window WinWindow") && !screen.Contains("window LoseWindow"); i++)
		{
			Run("wait 0.5");
			screen = Screen();
		}
		Assert.Contains("window " + result + "Window", screen);
		Assert.Equal(stars, session.scene.playerData.GetLevelStars(4));
	}

	[Fact]
	public void AnUnfilledPlateDestroyedIsAFailThatEndsTheLevelOnce()
	{
		((RecipeLevelInfo)session.scene.levels[3]).plateLimit = 1;
		StartLevel(4);
		Run("wait 3.5", "click BoosterLaser", "wait 0.5");
		// The beam takes the first plate.
		Shoot(58, 748, "2");
		Assert.True(Logged("[sound] recipeFailed"));
		Assert.Contains("window LoseWindow", Screen());
		// The board drains short of the target: no second ending.
		Run("wait 60");
		Assert.Single(log, each => each.Contains("Statistics: Lose"));
	}
}
