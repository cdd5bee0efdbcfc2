using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Issue 8: the map (level buttons, scrolling, the gate and multi-level switches) and the window system.</summary>
public class MapWindowTests : GameTest
{
	static float MapY()
	{
		return Object.FindObjectOfType<MapScroll>().transform.position.y;
	}

	string Chain()
	{
		return System.Text.RegularExpressions.Regex.Match(Screen(), "chain 1:.*").Value;
	}

	[Fact]
	public void MapShowsProgressAndScrollsWithTheFinger()
	{
		session.scene.playerData.UnlockLevel(3);
		session.scene.playerData.SetLevelStars(1, 2);
		Run("click PlayButton");
		var screen = Screen();
		Assert.Matches("button Level1 \"1\"\\s+label LevelStar1: \"\\*\"\\s+label LevelStar2: \"\\*\"\\s+button Level2 \"2\"\\s+button Level3 \"3\"\\s+button Level4 \"4\" \\(disabled\\)", screen);
		float map = MapY(), button = Session.Find("Level1").transform.position.y;
		// 96 pixels are one world unit: the map and its buttons follow the finger down.
		Run("press MapScrollPanel 320 500", "move MapScrollPanel 320 404");
		Assert.Equal(map - 1, MapY(), 3);
		Assert.Equal(button - 96, Session.Find("Level1").transform.position.y, 1);
		// Released, it keeps going and stops at the map's top edge.
		Run("release MapScrollPanel 320 404", "wait 0.5");
		Assert.Equal(-3.5f, MapY(), 3);
	}

	/// <summary>The map opens centred on the point after the last played level, kept inside the map's edges.</summary>
	[Theory]
	[InlineData(2, -0.5f)]
	[InlineData(1, 0.5f)]
	[InlineData(9, -3.5f)]
	public void MapOpensAtTheLevelAfterTheLastPlayed(int lastPlayed, float y)
	{
		session.scene.playerData.SetLastPlayedLevel(lastPlayed);
		Run("click PlayButton");
		Assert.Equal(y, MapY(), 3);
	}

	[Fact]
	public void LeavingALevelScrollsTheMapToIt()
	{
		session.scene.playerData.UnlockLevel(3);
		StartLevel(3);
		Run("click PauseButton", "click PauseMapButton");
		Assert.Contains("window MapWindow [Map]", Screen());
		Assert.Equal(3, session.scene.playerData.GetLastPlayedLevel());
		Assert.Equal(-2.5f, MapY(), 3);
	}

	/// <summary>Level 5 is a locked gate, level 6 a group whose second variant needs 3 stars: Play takes the one the stars reach.</summary>
	[Theory]
	[InlineData(0, "Level6a")]
	[InlineData(3, "Level6b")]
	public void GateAndGroupSwitchesLeadToTheLevelTheStarsReach(int stars, string level)
	{
		session.scene.playerData.UnlockLevel(6);
		session.scene.playerData.SetLevelStars(2, stars);
		Run("click PlayButton", "click Level5");
		var screen = Screen();
		Assert.Contains("window GateWindow", screen);
		Assert.DoesNotContain("window LevelWindow", screen);
		Run("click GateBackButton", "click Level6");
		screen = Screen();
		Assert.Contains("label MultiLevelStars: \"Stars: " + stars + "\"", screen);
		Assert.Contains("label MultiLevelEntries: \"Level6a (0 stars), Level6b (3 stars)\"", screen);
		Run("click MultiLevelPlayButton");
		Assert.Contains("label LevelName: \"" + level + "\"", Screen());
		Run("click StartLevelButton");
		Assert.Contains("label LevelLabel: \"Level 6\"", Screen());
		Assert.Equal(level, LevelLoader.currentLevelInfo.name);
		Assert.Same(LevelLoader.currentLevelInfo, Level.current.levelInfo);
	}

	/// <summary>A won level opens the Win window with its stars and reward; Next opens the next level's window.</summary>
	[Fact]
	public void WinWindowShowsStarsAndRewardAndNextOpensTheNextLevel()
	{
		StartLevel(1);
		Object.FindObjectOfType<ScoreCounter>().score = 6500;
		// The level controller's "Win" context-menu entry.
		Run("menu Level1(Clone) Win", "wait 2");
		var screen = Screen();
		Assert.Contains("window WinWindow", screen);
		Assert.Equal(2, Regex.Matches(screen, "label WinStar\\d").Count);
		Assert.Contains("label WinRewardLabel: \"+50 coins\"", screen);
		Run("click WinNextButton");
		screen = Screen();
		Assert.Contains("label LevelTitle: \"Level 2\"", screen);
		Assert.DoesNotContain("window GameWindow", screen);
	}

	/// <summary>With the first level left out, Next after Level2 opens Level3.</summary>
	[Fact]
	public void NextPassesOverALevelLeftOut()
	{
		session.scene.playerData.UnlockLevel(2);
		StartLevel(2);
		LevelInfoManager.instance.SetLevelEnabled(session.scene.levels[0], false);
		Run("menu Level2(Clone) Win", "wait 2", "click WinNextButton");
		Assert.Contains("label LevelName: \"Level3\"", Screen());
	}

	/// <summary>Restarting shows score 0 again (ScoreCounter reports the reset).</summary>
	[Fact]
	public void WindowsShowGoBackPauseAndRestart()
	{
		Run("click PlayButton", "click MapBackButton");
		Assert.Contains("window StartWindow", Screen());
		StartLevel(1);
		Run("wait 4", "press GameInput 80 830", "release GameInput 80 830", "wait 1", "click PauseButton");
		Assert.Contains("window PauseWindow", Screen());
		Assert.DoesNotContain("label ScoreLabel: \"0\"", Screen());
		Assert.Equal(0, Time.timeScale);
		var chain = Chain();
		Run("wait 1");
		Assert.Equal(chain, Chain());
		Run("click RestartButton");
		var screen = Screen();
		Assert.Contains("window RestartConfirmWindow", screen);
		Assert.Contains("label ScoreLabel: \"0\"", screen);
		Assert.Contains("chain 1: \n", screen);
		Run("click ContinueButton", "wait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("window RestartConfirmWindow", Screen());
		Assert.NotEqual("chain 1: ", Chain());
	}

	/// <summary>A tutorial page's OK button waits out its timer the first time the page is shown only.</summary>
	[Fact]
	public void TutorialOkWaitsForItsTimerTheFirstTime()
	{
		Run("click PlayButton", "click Level1", "click StartLevelButton", "click TutorialOkButton");
		Assert.Contains("label TutorialHeader: \"Shoot\"", Screen());
		Run("wait 3.1", "click TutorialOkButton", "wait 0.1");
		Assert.Contains("label TutorialHeader: \"Swap\"", Screen());
		Run("wait 3.1", "click TutorialOkButton", "wait 0.1", "click PauseButton", "click PauseMapButton", "click Level1", "click StartLevelButton");
		Assert.Contains("label TutorialHeader: \"Shoot\"", Screen());
		Run("click TutorialOkButton", "wait 0.1");
		Assert.Contains("label TutorialHeader: \"Swap\"", Screen());
	}

	/// <summary>A window queued for the map (here the saved-game conflict) waits until the map is up.</summary>
	[Fact]
	public void MapQueueShowsAWaitingWindowOnceTheMapIsUp()
	{
		bool answered = false;
		Object.FindObjectOfType<UISavedGameConflictScreen>().ScheduleShow(() => answered = true);
		Run("wait 0.2");
		Assert.DoesNotContain("window SavedGameConflictWindow", Screen());
		Run("click PlayButton", "wait 0.1");
		Assert.Contains("window SavedGameConflictWindow", Screen());
		Run("click KeepLocalButton", "wait 0.1");
		Assert.True(answered);
		Assert.DoesNotContain("window SavedGameConflictWindow", Screen());
	}

	[Fact]
	public void FullVersionButtonStaysWhileUnpaid()
	{
		Run("click FullVersionButton", "click UnlockFullVersionButton", "wait 0.1");
		Assert.Contains("window TransactionFailedWindow", Screen());
		Run("click TransactionFailedOk", "click MapBackButton");
		Assert.Contains("button FullVersionButton", Screen());
		Assert.False(session.scene.playerData.IsFullVersionUnlocked());
	}
}
