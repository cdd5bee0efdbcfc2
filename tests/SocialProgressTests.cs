/*
 * Tests progress kept in PlayerPrefs, remote saving with the conflict window, and the social
 * features, each against a Facebook graph held in a per-process temp file. Fresh writes the base
 * graph and splices an optional extra object in where the EXTRA marker stands. The constructor
 * writes the plain graph before the session starts. Tests that need other data rewrite the file
 * before they log in. Dispose deletes the file after the base cleanup. WinLevelOne is the shared
 * path through a won first level, and ScreenOf reads a second session's screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Jobs 11 and 12: progress in PlayerPrefs, remote save with the conflict screen, the social network.</summary>
public class SocialProgressTests : GameTest
{
	// Ann plays with Ben (level 3) and Cid (level 9: past the last level); Ben asks for lives and sent one, Cid sent help.
	const string Graph = @"{ ""me"": ""1"", ""users"": [
		{ ""id"": ""1"", ""name"": ""Ann"", ""picture"": ""file:///none/1.png"", ""friends"": [""2"", ""3""] },
		{ ""id"": ""2"", ""name"": ""Ben"", ""picture"": ""file:///none/2.png"" }, { ""id"": ""3"", ""name"": ""Cid"", ""picture"": ""file:///none/3.png"" } ],
	""objects"": [ { ""id"": ""21"", ""owner"": ""2"", ""type"": ""nomnom-test_:progress_token"", ""data"": { ""level_current"": 3 } },
		{ ""id"": ""22"", ""owner"": ""3"", ""type"": ""nomnom-test_:progress_token"", ""data"": { ""level_current"": 9 } } EXTRA ],
	""actions"": [ { ""owner"": ""2"", ""type"": ""nomnom-test_:report"", ""data"": { ""progress_token"": ""21"" } },
		{ ""owner"": ""3"", ""type"": ""nomnom-test_:report"", ""data"": { ""progress_token"": ""22"" } } ],
	""apprequests"": [ { ""from"": ""2"", ""to"": ""1"", ""data"": ""2|LivesReply"" }, { ""from"": ""3"", ""to"": ""1"", ""data"": ""3|HelpReply"" },
		{ ""from"": ""2"", ""to"": ""1"", ""data"": ""2|LivesRequest"" } ] }";
	// Ann's progress saved online: 250 coins, level 3 unlocked.
	const string OnlineSave = @", { ""id"": ""31"", ""owner"": ""1"", ""type"": ""nomnom-test_:progress_data"", ""data"": { ""progress_data"":
		""{\""coins\"":250,\""unlockedLevel\"":3,\""livesRecoveryTime\"":\""2100-01-01T00:00:00\""}"" } }";
	// Ann's progress token from another device: level 5.
	const string OwnToken = @", { ""id"": ""41"", ""owner"": ""1"", ""type"": ""nomnom-test_:progress_token"", ""data"": { ""level_current"": 5 } }";

	/// <summary>
	/// The process id in the name keeps parallel test processes apart. Within one process every
	/// test uses this same file, so each rewrite replaces the graph for the test that is running.
	/// </summary>
	static readonly string graphFile = Path.Combine(Path.GetTempPath(), "job10-graph-" + Environment.ProcessId + ".json");

	public SocialProgressTests() : base(Fresh()) { }

	public override void Dispose()
	{
		base.Dispose();
		File.Delete(graphFile);
	}

	/// <summary>
	/// Extra text starts with a comma so it joins the objects array after the second token. An
	/// empty extra leaves the array with its two tokens.
	/// </summary>
	static string Fresh(string extra = "")
	{
		File.WriteAllText(graphFile, Graph.Replace("EXTRA", extra));
		return graphFile;
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>Level 1 (its tutorial pages seen before) from the start screen, won.</summary>
	void WinLevelOne()
	{
		// Both tutorial keys are set before the clicks, and the two TutorialOkButton clicks close
		// the pages that still show.
		PlayerPrefs.SetInt("TutorialShoot", 1);
		PlayerPrefs.SetInt("TutorialSwap", 1);
		Run("click PlayButton", "click Level1", "click StartLevelButton", "wait 0.5", "click TutorialOkButton", "wait 0.5", "click TutorialOkButton", "wait 0.5");
		// The level controller's "Win" context-menu entry.
		typeof(GAGameplayController).GetMethod("Win", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Find<GAGameplayController>(), null);
		Run("wait 2");
	}

	/// <summary>
	/// Points the other session's output at a fresh writer, so its screen dump is returned as text.
	/// </summary>
	static string ScreenOf(Session other)
	{
		var text = new StringWriter();
		other.output = text;
		other.Execute("screen");
		return text.ToString();
	}

	[Fact]
	public void ProgressIsRestoredOnTheNextStart()
	{
		var path = Path.Combine(Path.GetTempPath(), "job10-prefs-" + Environment.ProcessId + ".json");
		try
		{
			// With a prefs file set, the saved prefs survive EngineHost.Reset, and the next
			// session reads them. For example, 100 starting coins plus the level-one reward give
			// 150.
			EngineHost.playerPrefsPath = path;
			WinLevelOne();
			Run("quit");
			EngineHost.Reset();
			var next = Session.StartGame();
			next.Execute("click PlayButton");
			var screen = ScreenOf(next);
			Assert.Contains("label CoinsLabel: \"Coins: 150\"", screen);
			// Carriage returns are removed so the check holds with either line ending. The newline
			// right after the label means nothing else is listed on that button's line.
			Assert.Contains("button Level2 \"2\"\n", screen.Replace("\r", ""));
			Assert.True(Find<PlayerData>().IsLevelCompleted(1));
		}
		finally
		{
			File.Delete(path);
		}
	}

	[Theory]
	[InlineData("UseOnlineButton", "Coins: 250", true)]
	[InlineData("KeepLocalButton", "Coins: 100", false)]
	public void TheConflictScreenChoosesTheProgressKeptHereAndOnline(string button, string coins, bool levelThree)
	{
		// The online save holds 250 coins with level 3 unlocked, and the local data holds 100
		// coins. The chosen button decides which set shows, and either way the remote copy then
		// equals the local one.
		Fresh(OnlineSave);
		Run("click LoginButton", "wait 0.2", "click PlayButton", "wait 0.2");
		Assert.Contains("window SavedGameConflictWindow", Screen());
		Run("click " + button, "wait 0.5");
		var screen = Screen();
		Assert.DoesNotContain("SavedGameConflictWindow", screen);
		Assert.Contains(coins, screen);
		Assert.Equal(levelThree, Session.Find("Level3").IsEnabled);
		PlayerData.DataStorage online = null;
		// Reads the remote copy back so the test can check that both sides agree after the choice.
		RemoteDataManager.instance.Load(each => online = each);
		Run("wait 0.1");
		Assert.Equal(Find<PlayerData>().GetDataStorage().Serialize(), online.Serialize());
	}

	[Fact]
	public void LoggingOutBeforeAnsweringDropsTheConflict()
	{
		Fresh(OnlineSave);
		// Logging out between login and Play drops the pending conflict, so the map shows the
		// local 100 coins.
		Run("click LoginButton", "wait 0.2", "click LogoutButton", "click PlayButton", "wait 0.5");
		var screen = Screen();
		Assert.DoesNotContain("SavedGameConflictWindow", screen);
		Assert.Contains("Coins: 100", screen);
	}

	[Fact]
	public void LoginEnablesLogoutAndEachUserKeepsItsProgress()
	{
		Assert.False(Session.Find("LogoutButton").IsEnabled);
		Run("click LoginButton", "wait 0.5");
		Assert.True(Session.Find("LogoutButton").IsEnabled);
		// The win raises this user's coins to 150. After logout the local 100 coins show again,
		// and logging back in restores 150, so each user keeps separate progress.
		WinLevelOne();
		Run("click WinMapButton", "wait 0.5", "click LogoutButton");
		Assert.False(Session.Find("LogoutButton").IsEnabled);
		Assert.Contains("Coins: 100", Screen());
		Run("click LoginButton", "wait 0.5");
		Assert.Contains("Coins: 150", Screen());
	}

	[Fact]
	public void FriendsMarkersStandAtTheirLevelsWhileLoggedIn()
	{
		// The friend at level 3 stands at MapPoint3. The friend whose level 9 is past the last
		// level stands at MapPoint6.
		Run("click PlayButton", "click LoginButton", "wait 0.5");
		var markers = UnityEngine.Object.FindObjectsOfType<UIFriendProgressMarker>()
			.ToDictionary(each => each.name.Text, each => each.GetComponent<dfFollowObject>().attach.name);
		Assert.Equal(new Dictionary<string, string> { { "Ben", "MapPoint3" }, { "Cid", "MapPoint6" } }, markers);
		Run("click LogoutButton", "wait 0.1");
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<UIFriendProgressMarker>());
	}

	[Fact]
	public void RepliesBringALifeAndAHelperAndAskingSendsRequests()
	{
		Run("click PlayButton", "click LoginButton", "wait 0.5");
		// The lives reply adds one life and the help reply adds its sender, "3", to the helpers.
		Assert.Contains("label LivesLabel: \"Lives: 6\"", Screen());
		Assert.Equal(new[] { "3" }, Find<PlayerData>().GetDataStorage().helpers);
		Run("click MoreLivesButton", "click AskFriendsButton", "wait 0.1", "click Friend2", "click AskLivesButton", "wait 0.1");
		Assert.True(Logged("[facebook] AppRequest 2"));
		Assert.Contains("label FriendInvitedMark", Screen());
	}

	[Theory]
	[InlineData("", 2)]
	[InlineData(OwnToken, 5)]
	public void AWinReportsTheLevelReachedWithoutLoweringIt(string extra, int level)
	{
		// With no token of its own, winning level 1 reports level 2. With a token at level 5 from
		// another device, the report stays at 5.
		Fresh(extra);
		Run("click LoginButton", "wait 0.5");
		WinLevelOne();
		string reply = null;
		FB.API("me/objects/nomnom-test_:progress_token", Facebook.HttpMethod.GET, each => reply = each.Text);
		Run("wait 0.1");
		Assert.Contains("\"level_current\":" + level, reply);
		Assert.True(Logged("[facebook] POST /me/nomnom-test_:report"));
	}

	/// <summary>A query the network fails (here: its session is gone) is answered, and a later one asks again.</summary>
	[Fact]
	public void RequestPollingGoesOnAfterAFailedQuery()
	{
		Run("click PlayButton", "click LoginButton", "wait 0.5");
		// Logging out of Facebook alone makes the next poll, within the 10.5 seconds, fail. After
		// logging in again, a later poll asks again.
		FB.Logout();
		Run("wait 10.5");
		Assert.True(Logged("[facebook] GET /me/apprequests -> error"));
		FB.Login("", null);
		log.Clear();
		Run("wait 10.5");
		Assert.True(Logged("[facebook] GET /me/apprequests"));
	}

	[Theory]
	[InlineData(true)]  // the friends query fails: nothing is cached, the next call loads them
	[InlineData(false)] // the levels query fails (Ben's progress object is gone): the friends come without levels
	public void FriendDataAnswersWhenAQueryFails(bool friendsQuery)
	{
		Run("click PlayButton", "click LoginButton", "wait 0.5");
		Find<FacebookFriendData>().Invalidate();
		if (friendsQuery)
		{
			FB.Logout();
		}
		else
		{
			// Deleting object 21 removes one friend's progress token, which makes the levels query
			// fail.
			FB.API("/21", Facebook.HttpMethod.DELETE, null);
		}
		IDictionary<string, UserData> friends = null;
		SocialNetwork.current.GetFriendsData(each => friends = each);
		Run("wait 0.2");
		// A failed friends query answers with an empty set. A failed levels query still gives both
		// friends, but without levels.
		Assert.Equal(friendsQuery ? 0 : 2, friends.Count);
		Assert.All(friends.Values, each => Assert.Null(each.currentLevel));
		FB.Login("", null);
		Run("wait 0.1");
		SocialNetwork.current.GetFriendsData(each => friends = each);
		Run("wait 0.2");
		Assert.Equal(new[] { "Ben", "Cid" }, friends.Values.Select(each => each.name).OrderBy(each => each));
	}

	/// <summary>Loading the remote progress answers (with no progress) when its queries fail: the lookup, or the object itself.</summary>
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void RemoteLoadAnswersWhenItsQueryFails(bool lookup)
	{
		Fresh(OnlineSave);
		Run("click LoginButton", "wait 0.2");
		// The game's logout button makes the lookup fail, while the Facebook logout alone leaves
		// the game logged in. Either way the answer is null, meaning no progress.
		if (lookup)
		{
			Run("click LogoutButton");
		}
		else
		{
			FB.Logout();
		}
		var answered = false;
		RemoteDataManager.instance.Load(each => answered = each == null);
		Run("wait 0.2");
		Assert.True(answered);
	}

	[Fact]
	public void EachHelpRequestComesWithItsOwnSender()
	{
		// Adds a help request from user 3 after the existing lives request from user 2, so each
		// sender has a request of a different type.
		File.WriteAllText(graphFile, Graph.Replace("EXTRA", "").Replace("\"2|LivesRequest\" }", "\"2|LivesRequest\" }, { \"from\": \"3\", \"to\": \"1\", \"data\": \"3|HelpRequest\" }"));
		IDictionary<UserData, AppRequestType> received = null;
		Action<IDictionary<UserData, AppRequestType>> receive = each => received = each;
		// AppRequestReceive is static, so the handler is removed in finally.
		FacebookAppRequestManager.AppRequestReceive += receive;
		try
		{
			Run("click PlayButton", "click LoginButton", "wait 0.5");
		}
		finally
		{
			FacebookAppRequestManager.AppRequestReceive -= receive;
		}
		Assert.Equal(new Dictionary<string, AppRequestType> { { "Ben", AppRequestType.LivesRequest }, { "Cid", AppRequestType.HelpRequest } },
			received.ToDictionary(each => each.Key.name, each => each.Value));
	}

	[Fact]
	public void FirstWinOfAFriendsLevelShowsTheOvertakeScreenOnceOnTheMap()
	{
		// The first friend's token is lowered to level 1, so winning level 1 overtakes that
		// friend.
		File.WriteAllText(graphFile, Graph.Replace("EXTRA", "").Replace("\"level_current\": 3", "\"level_current\": 1"));
		Run("click LoginButton", "wait 0.5");
		WinLevelOne();
		Run("click WinMapButton", "wait 0.5");
		var screen = Screen();
		Assert.Contains("label WinnerName: \"Ann\"", screen);
		Assert.Contains("label WinnerLevel: \"Level 2\"", screen);
		Assert.Contains("label LoserName: \"Ben\"", screen);
		Assert.Contains("label LoserLevel: \"Level 1\"", screen);
		// After the overtake window is dismissed and the map is opened again, the window does not
		// come back.
		Run("click OvertakeOkButton", "click MapBackButton", "click PlayButton", "wait 0.5");
		Assert.DoesNotContain("OvertakeWindow", Screen());
	}

	[Theory]
	[InlineData(false, false)]
	[InlineData(true, false)]
	[InlineData(true, true)]
	public void TheFakeNetworkMakesUpFriendsOnTheLevels(bool generate, bool fixedLevel)
	{
		// Adding the fake network makes it the current one, so the game's friend lists are served
		// from it.
		var fake = GameScene.Add<FakeSocialNetwork>(new GameObject("FakeSocialNetwork"));
		fake.generateFakeFriendData = generate;
		fake.fixedLevelForEachFriendData = fixedLevel;
		Assert.Same(fake, SocialNetwork.current);
		IDictionary<string, UserData> friends = null;
		fake.GetFriendsData(each => friends = each);
		var levels = friends.Values.Select(each => each.currentLevel.Value).ToList();
		// When generating, there are 10 to 19 friends with levels 1 to 6. Without generating, the
		// list is empty: Distinct gives 0 rather than 1, so the fixed-level check holds as false.
		Assert.Equal(generate, levels.Count >= 10 && levels.Count < 20);
		Assert.All(levels, each => Assert.InRange(each, 1, 6));
		Assert.Equal(fixedLevel, levels.Distinct().Count() == 1);
		// The game meets them in its friend lists, e.g. the one for asking lives.
		Run("click PlayButton");
		// The ask-lives window is shown directly, so its friend names can be checked on screen.
		session.scene.windows["AskLivesWindow"].Show();
		Run("wait 0.1");
		Assert.Equal(generate, Screen().Contains("FriendName: \"Derp\""));
	}
}
