/*
 * These tests drive the game through text commands passed to Run and check the text dump from
 * Screen() together with the PlayerData of the current scene. Play walks from the map into a
 * level, and Saved overwrites the stored coins and booster counts before or during play. Head and
 * Balls read the first chain's line of the dump, and Tap turns a screen point into a GameInput
 * command. Recovery times in Saved come from DateTime.Now, the real clock, not from the simulated
 * Time.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Boosters in play and their recovery, buying one, the lose help, powerups.</summary>
public class BoosterPowerupTests : GameTest
{
	/// <summary>
	/// Read on every access, so it always gives the PlayerData of the scene the session holds at
	/// that moment.
	/// </summary>
	PlayerData data { get { return session.scene.playerData; } }

	/// <summary>From the map into level n (unlocked for the test, tutorial pages already seen), the first batch in.</summary>
	void Play(int level, params string[] inLevelWindow)
	{
		// Written before the level loads; level 1 still shows two TutorialOkButton pages, which
		// are clicked below.
		PlayerPrefs.SetInt("TutorialShoot", 1);
		PlayerPrefs.SetInt("TutorialSwap", 1);
		data.UnlockLevel(level);
		Run("click PlayButton", "click Level" + level);
		// Runs while the level window is open, before StartLevelButton; with no arguments the
		// array is empty, e.g. Play(1, "dragdrop PowerupBomb PowerupPanel") picks a powerup there.
		Run(inLevelWindow);
		Run("click StartLevelButton", "wait 0.5");
		if (level == 1)
		{
			Run("click TutorialOkButton", "wait 0.1", "click TutorialOkButton");
		}
		Run("wait 3");
	}

	/// <summary>Counts and recovery starts as a saved game holds them.</summary>
	void Saved(int coins, int rollback, int freeze, double recoveringFor = 0)
	{
		var storage = data.GetDataStorage();
		storage.coins = coins;
		storage.boosterCounts[BoosterType.Rollback] = rollback;
		storage.boosterCounts[BoosterType.Freeze] = freeze;
		// Only a count of zero gets a recovery start: Saved(100, 2, 0, 601) backdates Freeze's
		// start by 601 seconds and leaves Rollback's start untouched.
		foreach (var type in new[] { BoosterType.Rollback, BoosterType.Freeze }.Where(each => storage.boosterCounts[each] == 0))
		{
			storage.boosterRecoveryStart[type] = DateTime.Now.AddSeconds(-recoveringFor);
		}
		data.SetDataStorage(storage);
	}

	/// <summary>The head ball of the first chain: its distance and screen point.</summary>
	Match Head()
	{
		// Group 1 is the distance, groups 2 and 3 the screen x and y: "chain 1: red 12.5
		// (320,240)" gives 12.5, 320 and 240.
		return Regex.Match(Screen(), @"chain 1: \w+ ([0-9.]+) \((\d+),(\d+)\)");
	}

	static float Distance(Match head)
	{
		// InvariantCulture keeps the dot as the decimal separator whatever the machine's locale.
		return float.Parse(head.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
	}

	int Balls()
	{
		// Counts the comma-separated entries of the chain 1 line; with no such line the match is
		// "" and Split still gives 1.
		return Regex.Match(Screen(), "chain 1: .*").Value.Split(',').Length;
	}

	string Tap(Vector3 screen)
	{
		// {0:0} rounds to whole pixels: (319.6, 240.2) becomes "GameInput 320 240".
		return string.Format("GameInput {0:0} {1:0}", screen.x, screen.y);
	}

	[Theory]
	[InlineData("Freeze", "stays")]
	[InlineData("Rollback", "back")]
	[InlineData("Laser", "gun: LaserBall")]
	[InlineData("HomingBall", "gun: HomingBall")]
	[InlineData("ExplosiveBall", "gun: ExplosiveBall")]
	[InlineData("ElectricFinger", "touch")]
	public void BoosterFromTheListIsSpentAndRuns(string type, string effect)
	{
		Play(1);
		var before = Head();
		var balls = Balls();
		Run("click Booster" + type, "wait 1");
		Assert.Contains("label Booster" + type + "Count: \"1\"", Screen());
		Assert.Equal(1, data.GetBoosterCount((BoosterType)Enum.Parse(typeof(BoosterType), type)));
		// ElectricFinger presses and releases on the head ball's screen point taken before the
		// booster was used.
		if (effect == "touch")
		{
			var at = "GameInput " + before.Groups[2].Value + " " + before.Groups[3].Value;
			Run("press " + at, "wait 0.2", "release " + at, "wait 0.5");
			Assert.True(Balls() < balls);
		}
		else if (effect.StartsWith("gun"))
		{
			Assert.Contains(effect, Screen());
		}
		else
		{
			// Freeze must leave the head's distance exactly unchanged, while Rollback must move it
			// back by more than 1.
			Assert.True(effect == "stays" ? Distance(Head()) == Distance(before) : Distance(Head()) < Distance(before) - 1);
		}
	}

	[Theory]
	[InlineData(601, 1)]
	[InlineData(300, 0)]
	public void UsedUpBoosterRecoversOnTheRealClock(double secondsAgo, int count)
	{
		// Freeze is at zero, with its recovery started secondsAgo: 300 seconds expects no booster
		// yet and a rate of 0.5, 601 seconds expects the booster back and a rate of 1 (checked to
		// 2 decimals).
		Saved(100, 2, 0, secondsAgo);
		Run("wait 0.1");
		Assert.Equal(count, data.GetBoosterCount(BoosterType.Freeze));
		Assert.Equal(count == 1 ? 1f : 0.5f, data.GetBoosterRecoveryRate(BoosterType.Freeze), 2);
	}

	[Fact]
	public void UsingTheLastOneStartsItsRecoveryAndAddingEndsIt()
	{
		// The rate stays 1 while any remain; the use that reaches 0 restarts recovery near 0, and
		// adding one with the true flag puts it back to 1.
		data.UseBooster(BoosterType.Laser);
		Assert.Equal(1f, data.GetBoosterRecoveryRate(BoosterType.Laser));
		data.UseBooster(BoosterType.Laser);
		data.UseBooster(BoosterType.Laser);
		Assert.Equal(0, data.GetBoosterCount(BoosterType.Laser));
		Assert.True(data.GetBoosterRecoveryRate(BoosterType.Laser) < 0.01f);
		data.AddBooster(BoosterType.Laser, 1, true);
		Assert.Equal(1f, data.GetBoosterRecoveryRate(BoosterType.Laser));
	}

	[Theory]
	[InlineData(100, 60, "label BoosterFreezeCount: \"1\"")]
	[InlineData(30, 30, "window CoinsWindow")]
	public void BoosterAtZeroIsBoughtWithCoins(int coins, int left, string then)
	{
		Play(1);
		// Saved after Play, so Freeze is at zero inside the level; at a price of 40, 100 coins
		// leave 60 and buy one, while 30 coins buy nothing and open CoinsWindow.
		Saved(coins, 2, 0);
		Run("wait 0.1", "click BoosterFreeze");
		var offer = Screen();
		Assert.Contains("label BoosterName: \"Freeze\"", offer);
		Assert.Contains("label BoosterPrice: \"40 coins\"", offer);
		Run("click BuyBoosterButton", "wait 0.5");
		Assert.Contains(then, Screen());
		Assert.Equal(left, data.GetCoins());
		Assert.Equal(coins - left == 40 ? 1 : 0, data.GetBoosterCount(BoosterType.Freeze));
	}

	/// <summary>Level started, then started again from the map, then restarted; what the last start shows.</summary>
	[Theory]
	[InlineData(3, 0, 0, 2, "offer")]
	[InlineData(3, 0, 0, 3, "")]
	[InlineData(3, 0, 0, 4, "offer")]
	[InlineData(3, 2, 1, 2, "BoosterFreeze")]
	[InlineData(3, 2, 0, 2, "BoosterRollback")]
	[InlineData(2, 0, 0, 2, "")]
	public void RepeatedStartsOfALevelBringTheLoseHelp(int level, int rollback, int freeze, int starts, string help)
	{
		// Play, then back to the map and Play again, is the second start; each loop pass restarts
		// once more, so starts = 4 means two restarts.
		Saved(100, rollback, freeze);
		Play(level);
		Run("click PauseButton", "click PauseMapButton");
		Play(level);
		for (int i = 2; i < starts; i++)
		{
			// BoostersClose and ContinueButton matter only when the offer is on screen; after a
			// start without one these clicks are expected to change nothing.
			Run("click BoostersClose", "click ContinueButton", "click PauseButton", "click RestartButton", "wait 0.5");
		}
		var screen = Screen();
		Assert.Equal(help == "offer", screen.Contains("window BoostersWindow"));
		if (help == "offer")
		{
			Assert.Contains("label BoosterName: \"Freeze\"", screen);
		}
		// The names of the booster buttons whose highlight is active must equal the single
		// expected button, or be empty when help names none.
		var highlighted = GameObject.FindObjectsOfType<UIBoosterButton>().Where(each => each.highlightObject.gameObject.activeSelf).Select(each => each.name);
		Assert.Equal(help.StartsWith("Booster") ? new[] { help } : new string[0], highlighted);
	}

	[Fact]
	public void ChosenPowerupsComeIntoPlay()
	{
		Run("click PlayButton", "click Level1", "dragdrop PowerupBomb PowerupPanel", "dragdrop PowerupUniversal PowerupPanel", "click PowerupInfoButton");
		var screen = Screen();
		Assert.Contains("label PowerupText: \"A bomb lies on the field: shoot it for an explosive ball.\"", screen);
		Assert.Contains("label PowerupTitle: \"Universal\"", screen);
		Run("click PowerupInfoBackButton");
		// Both chosen powerups must sit as buttons under PowerupPanel, bomb first.
		Assert.Matches("label PowerupPanel: .*\n    button PowerupBomb .*\n    button PowerupUniversal", Screen());
		Play(1);
		var pickup = Camera.main.WorldToScreenPoint(GameObject.FindObjectsOfType<PowerupActivator>().Single().transform.position);
		// A shot off the pickup's side brings the special ball up.
		var by = Tap(new Vector3(640 - pickup.x, pickup.y));
		// The tap mirrors the pickup's x around 640 and keeps its y: a pickup at x 400 is tapped
		// at x 240.
		Run("press " + by, "release " + by, "wait 1");
		Assert.Contains("UniversalBall", Screen());
		var at = Tap(pickup);
		Run("press " + at, "release " + at, "wait 1");
		Assert.Contains("gun: ExplosiveBall", Screen());
		Assert.Empty(GameObject.FindObjectsOfType<PowerupActivator>());
	}

	[Theory]
	[InlineData(1, "click PowerupBomb")]
	[InlineData(3, "")]
	public void PowerupSentBackOrNotAllowedStaysOutOfPlay(int level, string then)
	{
		// The bomb is chosen in level 1's window and the window closed; Play then clicks it back
		// out on level 1, or just opens level 3.
		Run("click PlayButton", "click Level1", "dragdrop PowerupBomb PowerupPanel", "click LevelCloseButton");
		Play(level, then);
		Assert.Empty(GameObject.FindObjectsOfType<PowerupActivator>());
	}

	[Fact]
	public void GameEndRevokesThePickup()
	{
		Play(1, "dragdrop PowerupBomb PowerupPanel");
		Assert.Single(GameObject.FindObjectsOfType<PowerupActivator>());
		// The event is raised directly rather than by ending a level; the short wait lets the
		// pickup be removed.
		GlobalEvents.OnGameFinished.Call();
		Run("wait 0.1");
		Assert.Empty(GameObject.FindObjectsOfType<PowerupActivator>());
	}
}
