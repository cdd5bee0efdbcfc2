using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Score levels (issue 5): playing to a win or a loss, the gun, hints, obstacles, bumpers and the creature.</summary>
public class ScoreLevelTests : GameTest
{
	record Ball(string colour, float distance, int x, int y, List<Ball> chain);

	// The gun's ball on the screen (gun on its first anchor), a ball's radius, shots' speed (pixels a second), the chain's (world units).
	const int GunX = 320, GunY = 163, Radius = 29, ShotSpeed = 1152;
	const float Speed = 0.5f;

	static List<Ball> Balls(string screen)
	{
		var result = new List<Ball>();
		foreach (Match line in Regex.Matches(screen, "^chain \\d+: (.*)$", RegexOptions.Multiline))
		{
			var chain = new List<Ball>();
			foreach (Match each in Regex.Matches(line.Groups[1].Value, "(\\w+) ([0-9.]+) \\((-?\\d+),(-?\\d+)\\)"))
			{
				chain.Add(new Ball(each.Groups[1].Value, float.Parse(each.Groups[2].Value, CultureInfo.InvariantCulture), int.Parse(each.Groups[3].Value), int.Parse(each.Groups[4].Value), chain));
			}
			result.AddRange(chain);
		}
		return result;
	}

	static string[] Gun(string screen)
	{
		var line = Regex.Match(screen, "^gun: (.*)$", RegexOptions.Multiline).Groups[1].Value.Trim();
		return line.Length == 0 ? new string[0] : line.Split(", ");
	}

	void Tap(int x, int y) => Run($"press GameInput {x} {y}", $"release GameInput {x} {y}");

	/// <summary>The first ball a shot toward x, y meets.</summary>
	static Ball FirstHit(List<Ball> balls, int x, int y)
	{
		float dx = x - GunX, dy = y - GunY, length = MathF.Sqrt(dx * dx + dy * dy);
		return balls.Where(each => (each.x - GunX) * dx + (each.y - GunY) * dy > 0 && Math.Abs((each.x - GunX) * dy - (each.y - GunY) * dx) / length < 2 * Radius - 4)
			.OrderBy(each => (each.x - GunX) * dx + (each.y - GunY) * dy).FirstOrDefault();
	}

	/// <summary>Where to shoot a ball of that colour: at a ball of it that a shot meets first, best beside another of it, led by the chain's roll.</summary>
	static (int x, int y)? Aim(List<Ball> balls, string colour)
	{
		var target = balls.Where(each => each.y <= 940 && each.x >= 10 && each.x <= 630).Select(each => FirstHit(balls, each.x, each.y))
			.Where(each => each != null && each.colour == colour)
			.OrderByDescending(each => each.chain.Where((other, i) => Math.Abs(i - each.chain.IndexOf(each)) == 1 && other.colour == colour).Count()).FirstOrDefault();
		if (target == null)
		{
			return null;
		}
		var ahead = target.chain[Math.Max(0, target.chain.IndexOf(target) - 1)];
		float lead = Math.Min(1, (MathF.Sqrt((target.x - GunX) * (target.x - GunX) + (target.y - GunY) * (target.y - GunY)) / ShotSpeed + 0.05f) * Speed / Math.Max(0.01f, ahead.distance - target.distance));
		return ((int)(target.x + (ahead.x - target.x) * lead), (int)(target.y + (ahead.y - target.y) * lead));
	}

	/// <summary>Plays by typed shots aimed from what `screen` shows until the Win or Lose window opens.</summary>
	string PlayOut()
	{
		for (int idle = 0, shots = 0; shots < 150;)
		{
			var screen = Screen();
			if (screen.Contains("window WinWindow") || screen.Contains("window LoseWindow"))
			{
				return screen;
			}
			var gun = Gun(screen);
			var aim = gun.Length == 0 ? null : Aim(Balls(screen), gun[0]);
			if (aim == null)
			{
				if (gun.Length > 1 && gun[1] != gun[0] && idle++ % 2 == 0)
				{
					Tap(GunX, 96);
				}
				Run("wait 0.2");
				continue;
			}
			Tap(aim.Value.x, aim.Value.y);
			shots++;
			Run("wait 0.6");
		}
		return Screen();
	}

	static string Label(string screen, string name) => Regex.Match(screen, "label " + name + ": \"([^\"]*)\"").Groups[1].Value;

	[Fact]
	public void ScoreLevelIsWonFromTheMap()
	{
		StartLevel(1);
		var screen = PlayOut();
		Assert.Contains("window WinWindow", screen);
		int score = int.Parse(Label(screen, "ScoreLabel"));
		Assert.True(score > 0);
		Assert.Equal("Score " + score, Label(screen, "WinScoreLabel"));
		int stars = new[] { 3000, 6000, 9000 }.Count(each => score > each);
		Assert.Equal(stars, Regex.Matches(screen, "label WinStar\\d").Count);
		Assert.Equal("+50 coins", Label(screen, "WinRewardLabel"));
		Run("click WinMapButton");
		screen = Screen();
		Assert.Matches("button Level2 \"2\"\r?\n", screen);
		Assert.Equal(stars, Regex.Matches(screen, "label LevelStar\\d").Count);
		Assert.Equal("Lives: 5", Label(screen, "LivesLabel"));
		Assert.Equal("Coins: 150", Label(screen, "CoinsLabel"));
	}

	[Fact]
	public void BallAtTheEndLosesTheLevel()
	{
		StartLevel(1);
		for (int i = 0; i < 12 && !Screen().Contains("window LoseWindow"); i++)
		{
			Run("wait 5");
		}
		var screen = Screen();
		Assert.Contains("window LoseWindow", screen);
		Assert.DoesNotContain("window WinWindow", screen);
		Run("click LoseMapButton");
		screen = Screen();
		Assert.Contains("button Level2 \"2\" (disabled)", screen);
		Assert.Equal("Lives: 4", Label(screen, "LivesLabel"));
		Assert.Equal("Coins: 100", Label(screen, "CoinsLabel"));
	}

	/// <summary>
	/// Level 1 ends its spawning by ball count, level 2 by time: each level's own limit is set to come about five seconds
	/// after the first batch, the other limit to a second, which must not count.
	/// </summary>
	[Theory]
	[InlineData(1, 4, 1)]
	[InlineData(2, 1, 4.8f)]
	public void SpawningStopsAtTheLevelsOwnLimit(int level, int ballsAfterBatch, float seconds)
	{
		var info = (DefaultLevelInfo)session.scene.levels[level - 1];
		info.ballLimit = info.startBatchSize + ballsAfterBatch;
		info.timeLimit = seconds;
		info.tutorialInfos = null;
		session.scene.playerData.UnlockLevel(level);
		Run("click PlayButton", "click Level" + level, "click StartLevelButton", "wait 5.5");
		Assert.True(Balls(Screen()).Min(each => each.distance) < info.spawnInterval);
		Run("wait 4.5");
		Assert.True(Balls(Screen()).Min(each => each.distance) > info.spawnInterval);
	}

	/// <summary>C: a shot forms a chain, F: it does not, R: a reconnection forms one, X: it does not; each with its length.</summary>
	[Theory]
	[InlineData("C3", 300)]
	[InlineData("C3 C4", 800)]
	[InlineData("C3 F1 C3", 600)]
	[InlineData("C3 R3 R3", 1200)]
	[InlineData("C3 R3 X3 R3", 900)]
	[InlineData("C3 R3 C3 R3", 1400)]
	public void ScoreLabelFollowsMultiplierAndReconnections(string events, int score)
	{
		StartLevel(1);
		foreach (var each in events.Split(' '))
		{
			var balls = new BallSequenceElement[each[1] - '0'];
			(each[0] == 'C' || each[0] == 'F' ? GlobalEvents.OnBallChainComplete : GlobalEvents.OnReconnectedBallChainComplete).Call(balls, null, each[0] == 'C' || each[0] == 'R');
		}
		Assert.Equal(score.ToString(), Label(Screen(), "ScoreLabel"));
	}

	[Fact]
	public void GunSwapsItsBallsAndMovesBetweenAnchors()
	{
		StartLevel(1);
		string[] gun;
		while ((gun = Gun(Screen()))[0] == gun[1])
		{
			Tap(630, 10);
			Run("wait 0.5");
		}
		Tap(GunX, 96);
		Run("wait 0.2");
		Assert.Equal(new[] { gun[1], gun[0] }, Gun(Screen()));
		// A tap on the right anchor moves the gun there: a tap there then swaps, a tap on the middle one moves it back.
		Tap(531, 96);
		Run("wait 0.2");
		Assert.Equal(new[] { gun[1], gun[0] }, Gun(Screen()));
		Tap(531, 96);
		Run("wait 0.2");
		Assert.Equal(gun, Gun(Screen()));
		Tap(GunX, 96);
		Run("wait 0.2");
		Assert.Equal(gun, Gun(Screen()));
		Assert.Equal(GunX, Mathf.RoundToInt(Camera.main.WorldToScreenPoint(Level.current.gun.position).x));
	}

	[Theory]
	[InlineData(0, 2)]
	[InlineData(3, 1)]
	public void NextBallPreviewShowsPerLevel(int stars, int gunBalls)
	{
		session.scene.playerData.UnlockLevel(6);
		session.scene.playerData.SetLevelStars(1, stars);
		Run("click PlayButton", "click Level6", "click MultiLevelPlayButton", "click StartLevelButton", "wait 4");
		Assert.Equal(gunBalls, Gun(Screen()).Length);
	}

	[Fact]
	public void LongestRunOfTheGunBallsColourShines()
	{
		StartLevel(1);
		// Single balls count too, so that the longest run is chosen among several.
		UnityEngine.Object.FindObjectOfType<BallHintController>().minimumChainLength = 1;
		for (int i = 0; i < 40 && !Screen().Contains("shining:"); i++)
		{
			Run("wait 0.25");
		}
		var screen = Screen();
		var colour = Gun(screen)[0];
		var runs = new List<List<Ball>>();
		foreach (var each in Balls(screen))
		{
			if (each.colour == colour && runs.Count > 0 && runs[^1][^1].colour == colour && runs[^1][^1].chain == each.chain) runs[^1].Add(each);
			else runs.Add(new List<Ball> { each });
		}
		var longest = runs.Where(run => run[0].colour == colour).OrderByDescending(run => run.Count).First();
		Assert.True(longest.Count >= 2);
		Assert.Equal(string.Join(", ", longest.Select(each => $"{each.colour} {each.distance:0.00}")), Regex.Match(screen, "shining: (.*)").Groups[1].Value.Trim());
	}

	[Fact]
	public void AfterASwapTheHintShinesTheNewBallsColour()
	{
		StartLevel(1);
		UnityEngine.Object.FindObjectOfType<BallHintController>().minimumChainLength = 1;
		// Two shots off the screen, then a swap to the other colour.
		Tap(620, 20);
		Run("wait 0.5");
		Tap(620, 20);
		Run("wait 0.5");
		Tap(GunX, 96);
		Run("wait 0.2");
		var gun = Gun(Screen());
		Assert.NotEqual(gun[0], gun[1]);
		for (int i = 0; i < 40 && !Screen().Contains("shining:"); i++)
		{
			Run("wait 0.25");
		}
		Assert.All(Regex.Match(Screen(), "shining: (.*)").Groups[1].Value.Trim().Split(", "), each => Assert.StartsWith(gun[0] + " ", each));
	}

	[Fact]
	public void LeavingThroughThePauseMapStopsTheHints()
	{
		StartLevel(1);
		Run("click PauseButton", "click PauseMapButton", "wait 10");
		Assert.False(Logged("NullReferenceException"));
	}

	[Fact]
	public void ObstacleStopsShotsBumperBouncesThemCreatureBlocksTheGun()
	{
		session.scene.playerData.UnlockLevel(2);
		// Straight up when the obstacle is at the middle of its path (two seconds after the load).
		Run("click PlayButton", "click Level2", "click StartLevelButton", "wait 1.85");
		log.Clear();
		Tap(GunX, 900);
		Run("wait 0.3");
		Assert.True(Logged("gunShoot"));
		Assert.False(Logged("ballInsert"));
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<BallMover>(), each => each.enabled);
		// At the bumper when the obstacle is at the left end.
		Run("wait 5.7");
		Tap(512, 384);
		var ball = UnityEngine.Object.FindObjectsOfType<BallMover>().Single(each => each.enabled).transform;
		var start = ball.position;
		Run("wait 0.1");
		var before = ball.position - start;
		Run("wait 0.15");
		start = ball.position;
		Run("wait 0.05");
		Assert.True(Vector3.Dot(before.normalized, (ball.position - start).normalized) < 0.87f);
		// The creature comes at 15 s and holds the gun until tapped three times.
		Run("wait 7.5");
		log.Clear();
		Tap(GunX, 900);
		Assert.False(Logged("gunShoot"));
		Tap(GunX, 96);
		Tap(GunX, 96);
		Tap(GunX, 900);
		Assert.False(Logged("gunShoot"));
		Tap(GunX, 96);
		Tap(GunX, 900);
		Assert.True(Logged("gunShoot"));
	}
}
