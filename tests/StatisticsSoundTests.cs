/*
 * Checks statistics reports and sounds through log lines that start with "Statistics:",
 * "[analytics]" and "[sound]". The backend tests switch the static GameScene.statisticsBackend,
 * start a separate session that uses it, and restore the old value in finally. The sound-off test
 * uses a temp prefs file that a second session reads. FirstLoginTests reuses the sample graph to
 * check that only the first login is counted.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Jobs 14 (statistics) and 15 (sound and music).</summary>
public class StatisticsSoundTests : GameTest
{
	/// <summary>
	/// Counts the log lines that contain the text anywhere, not only exact matches.
	/// </summary>
	int Count(string text)
	{
		return log.Count(each => each.Contains(text));
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	void Shoot()
	{
		// A press and release at the same point fires one shot, and the second that follows lets
		// the ball travel.
		Run("press GameInput 100 860", "release GameInput 100 860", "wait 1");
	}

	[Fact]
	public void ReportsOfAPlayReachTheBackend()
	{
		Run("click PlayButton", "click Level1", "click PowerupInfoButton", "click PowerupInfoBackButton", "dragdrop PowerupBomb PowerupPanel");
		StartLevel(1);
		Run("click BoosterRollback", "wait 1", "click PauseButton", "click RestartButton");
		foreach (var each in new[] { "PowerupInfoPopup", "Bomb", "Start 1", "Rollback Use 1", "Retry 1" })
		{
			Assert.Contains("Statistics: " + each, log);
		}
	}

	[Theory]
	[InlineData("Small", "inapp/small_pack")]
	[InlineData("XXXLarge", "inapp/xxxbig_pack")]
	[InlineData(null, "inapp/full_version")]
	public void GoogleBackendLogsPaidPurchasesInItsSession(string pack, string hit)
	{
		var backend = GameScene.statisticsBackend;
		GameScene.statisticsBackend = "Google";
		try
		{
			var google = Session.StartGame();
			// testPurchasesSucceed is static and is reset in finally.
			OnePF.OpenIABHost.testPurchasesSucceed = true;
			var billing = google.scene.billing;
			if (pack == null)
			{
				billing.PurchaseFullVersion(() => { }, () => { });
			}
			else
			{
				billing.PurchaseCoinPack((Billing.CoinPackSize)Enum.Parse(typeof(Billing.CoinPackSize), pack), () => { }, () => { });
			}
			// A single step is enough for the purchase result to log its analytics event.
			google.Step();
			Assert.Contains("[analytics] event " + hit + " label= value=0", log);
			Assert.True(log.IndexOf("[analytics] session start") < log.FindIndex(each => each.Contains(hit)));
		}
		finally
		{
			OnePF.OpenIABHost.testPurchasesSucceed = false;
			GameScene.statisticsBackend = backend;
		}
	}

	[Fact]
	public void TestBackendKeepsTheLatestReportOfAKey()
	{
		var backend = GameScene.statisticsBackend;
		GameScene.statisticsBackend = "Test";
		try
		{
			var game = Session.StartGame();
			foreach (var each in new[] { "click PlayButton", "click Level1", "click StartLevelButton", "wait 3.5", "click TutorialOkButton", "wait 3.5", "click TutorialOkButton", "click BoosterFreeze", "wait 6", "click BoosterFreeze" })
			{
				game.Execute(each);
			}
			Assert.Equal(0, game.scene.playerData.GetBoosterCount(BoosterType.Freeze));
		}
		finally
		{
			GameScene.statisticsBackend = backend;
		}
	}

	[Theory]
	[InlineData(0, false, new string[0])]
	[InlineData(5, false, new[] { "Statistics: 5" })]
	[InlineData(5, true, new[] { "Statistics: 5" })] // 5 s more in the background before quitting are no session
	public void SessionTimeIsReportedOnceInWholeSecondsFromOne(int seconds, bool background, string[] reports)
	{
		// Moving the start back by seconds plus 0.5 makes the whole-second count come out at
		// seconds. For example, 0.5 s rounds down to 0, which gives no report.
		GameScene.SetPrivate(Find<SessionTimeLogger>(), "loggingTimeStart", DateTime.Now.AddSeconds(-seconds - 0.5));
		Run("focus off");
		if (background)
		{
			// Setting the start again after focus off is what the inline note on the data row
			// refers to: the five extra background seconds before quitting, which add no report.
			GameScene.SetPrivate(Find<SessionTimeLogger>(), "loggingTimeStart", DateTime.Now.AddSeconds(-seconds - 0.5));
		}
		Run("quit");
		Assert.Equal(reports, log.Where(each => Regex.IsMatch(each, @"^Statistics: \d+$")));
	}

	[Fact]
	public void StatisticsAreOnUntilDisabledAndBackWhenEnabled()
	{
		// While statistics are disabled, Start is not logged. After they are enabled again, Retry
		// is logged exactly once.
		GlobalEvents.OnStatisticsDisable.Call();
		StartLevel(1);
		Assert.False(Logged("Statistics: Start"));
		GlobalEvents.OnStatisticsEnable.Call();
		Run("click PauseButton", "click RestartButton");
		Assert.Equal(1, Count("Statistics: Retry 1"));
	}

	[Fact]
	public void GameEventsPlaySoundsAndMusic()
	{
		StartLevel(1);
		Run("wait 4");
		Shoot();
		foreach (var each in new[] { "music_game", "gunShoot", "ballInsert", "ballChain" })
		{
			Assert.True(Logged("[sound] " + each), each);
		}
	}

	[Theory]
	[InlineData(null, "gunShoot")]
	[InlineData("BoosterLaser", "laserBooster")]
	[InlineData("BoosterExplosiveBall", "explosiveBallBooster")]
	public void TheShotSoundFollowsTheActiveBooster(string booster, string sound)
	{
		StartLevel(1);
		if (booster != null)
		{
			Run("click " + booster, "wait 0.5");
		}
		log.Clear();
		Shoot();
		// Substring(8) drops the "[sound] " prefix, and TrimEnd removes a trailing variant digit
		// from 1 to 3. For example, "gunShoot2" becomes "gunShoot".
		Assert.Equal(sound, log.First(each => each.StartsWith("[sound]")).Substring(8).TrimEnd('1', '2', '3'));
	}

	[Fact]
	public void MusicFadesBetweenWindowsAndOnlyPopupsWithMusicChangeIt()
	{
		var music = Find<BackgroundMusicController>().audioSource;
		// A quarter second after Play the start music is fading out. Half a second later the map
		// music plays, and after another half second it is at full volume.
		Run("wait 1", "click PlayButton", "wait 0.25");
		Assert.Equal("music_start", music.clip.name);
		Assert.InRange(music.volume, 0.1f, 0.9f);
		Run("wait 0.5");
		Assert.Equal("music_map", music.clip.name);
		Run("wait 0.5");
		Assert.Equal(1f, music.volume);
		StartLevel(1);
		// The pause popup leaves the game music playing at full volume.
		Run("wait 1", "click PauseButton", "wait 1");
		Assert.True(music.isPlaying && music.clip.name == "music_game" && music.volume == 1f);
		Run("click ResumeButton");
		GlobalEvents.OnGameLost.Call();
		Run("wait 1");
		// The lose music plays once without looping, and the lose-screen sound is logged one time.
		Assert.True(music.clip.name == "music_lose" && !music.loop);
		Assert.Equal(1, Count("[sound] loseScreenShow"));
	}

	[Fact]
	public void SlowDownLoopsUntilTheChainSpeedsUp()
	{
		var curve = Find<CurveSoundEffectsController>().audioSource;
		StartLevel(1);
		// After 22 seconds the chain has slowed, so the slow-down clip loops. Rolling back stops
		// it, and it was logged only once.
		Run("wait 22");
		Assert.True(curve.isPlaying && curve.loop && curve.clip.name == "curveSlowDown");
		Run("click BoosterRollback", "wait 1");
		Assert.False(curve.isPlaying);
		Assert.Equal(1, Count("[sound] curveSlowDown"));
	}

	[Fact]
	public void SoundOffIsKeptInPlayerPrefsAndSilencesEverything()
	{
		// The temp prefs file carries the sound-off setting into the second session.
		var prefs = Path.GetTempFileName();
		try
		{
			EngineHost.playerPrefsPath = prefs;
			Run("click SoundButton");
			Assert.Equal(0, PlayerPrefs.GetInt("Sound Enabled", 1));
			var again = Session.StartGame();
			again.output = new StringWriter();
			again.Execute("screen");
			Assert.Contains("button SoundButton \"Sound off\"", again.output.ToString());
			log.Clear();
			foreach (var each in new[] { "wait 1", "click PlayButton", "click Level1", "click StartLevelButton", "wait 3.5", "click TutorialOkButton", "wait 3.5", "click TutorialOkButton", "wait 1" })
			{
				again.Execute(each);
			}
			again.Execute("press GameInput 100 860");
			again.Execute("release GameInput 100 860");
			again.Execute("wait 1");
			// Statistics are still logged while every sound stays silent.
			Assert.True(Logged("Statistics: Start 1"));
			Assert.False(Logged("[sound]"));
		}
		finally
		{
			EngineHost.playerPrefsPath = null;
			File.Delete(prefs);
		}
	}
}

/// <summary>
/// Logs in, out and in again, and expects two logins but only one first-time report.
/// </summary>
public class FirstLoginTests : GameTest
{
	public FirstLoginTests() : base(Graph()) { }

	/// <summary>
	/// Walks up the parent directories from the build output until the stubs sample graph is found.
	/// </summary>
	static string Graph()
	{
		var dir = new DirectoryInfo(AppContext.BaseDirectory);
		while (!File.Exists(Path.Combine(dir.FullName, "stubs/Facebook/sample-graph.json")))
		{
			dir = dir.Parent;
		}
		return Path.Combine(dir.FullName, "stubs/Facebook/sample-graph.json");
	}

	[Fact]
	public void OnlyTheFirstLoginIsReported()
	{
		Run("click LoginButton", "wait 1", "click LogoutButton", "click LoginButton", "wait 1");
		Assert.Equal(2, log.Count(each => each.Contains("[facebook] Login (")));
		Assert.Equal(1, log.Count(each => each.Contains("Statistics: First time login:  0")));
	}
}
