/*
 * Covers the payment test screen, the TNB shop proxy, push start and stop, the offline country
 * lookup, scene context-menu items, map tile generation, the statistics upload and the social
 * editor tools. Each test drives a GameTest session built on the sample Facebook graph and reads
 * the results from log lines, the screen text and PlayerPrefs. Several tests change static
 * settings, such as the purchase callback, the statistics server address and the data path. They
 * put the old value back in a finally block so that later tests start from the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Issue 12: the payment test screen, the TNB shop proxy, push, the country lookup and the editor tools.</summary>
public class ServicesToolsTests : GameTest
{
	public ServicesToolsTests() : base(SampleGraph()) { }

	/// <summary>
	/// Walks up from the build output folder, one parent at a time, until the stubs sample graph is
	/// found, so the tests run from any output depth below the folder that holds it.
	/// </summary>
	static string SampleGraph()
	{
		var dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "stubs/Facebook/sample-graph.json"))) dir = Path.GetDirectoryName(dir);
		return Path.Combine(dir, "stubs/Facebook/sample-graph.json");
	}

	static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

	/// <summary>
	/// Output goes to a fresh writer, and "screen" runs after the given commands. The returned text
	/// therefore holds each result line the buttons printed, followed by the final screen dump.
	/// </summary>
	string PaymentScreen(params string[] commands)
	{
		var screen = new StringWriter();
		var mp = Session.StartPaymentTest();
		mp.output = screen;
		foreach (var each in commands) mp.Execute(each);
		mp.Execute("screen");
		return screen.ToString();
	}

	[Fact]
	public void PaymentScreenButtonsGoThroughTheBridgeAndShowTheirResults()
	{
		// Commands run in order, so the product choice and the typed service id are already set
		// when the bridge calls that read them are clicked.
		var screen = PaymentScreen("click FullVersion", "type Service ID svc-typed", "click isSupportedOperator",
			"click GetPurchaseHistory", "click GetNCPaymentStatus", "click SetLoggingEnabled", "click MakePayment");
		Assert.True(Logged("[android] mp.MpUtils.isSupportedOperator(null, svc-typed, secret-full)"));
		Assert.True(Logged("PaymentRequestBuilder.setProductName(FullVersion)"));
		Assert.True(Logged("PaymentRequestBuilder.setConsumable(False)"));
		Assert.Contains("[isSupportedOperator] NO", screen);
		Assert.Contains("[GetPurchaseHistory] got 0 records", screen);
		Assert.Contains("[GetNCPaymentStatus] NotSent", screen);
		Assert.Contains("[SetLoggingEnabled] true", screen);
	}

	/// <summary>
	/// A typed id that parses as a number is passed through as it is. For example, "4x" fails to
	/// parse and the call gets 0.
	/// </summary>
	[Theory]
	[InlineData("42", "getPaymentResponse(null, 42)")]
	[InlineData("4x", "getPaymentResponse(null, 0)")]
	public void PaymentResponseQueriesTheTypedMessageIdOnlyWhenItIsANumber(string typed, string call)
	{
		PaymentScreen("type GetPaymentResponse " + typed, "click GetPaymentResponse");
		Assert.True(Logged(call));
	}

	[Fact]
	public void ShopProxyClosesOnResumeAndPushFollowsTheFocus()
	{
		int closed = 0;
		var received = new List<string>();
		// PurchaseReceived is static, so it is cleared in finally to keep this callback out of
		// other tests.
		TNBBillingProxy.PurchaseReceived = (item, id) => received.Add(item + " " + id);
		try
		{
			TNBBillingProxy.instance.ShowShop(() => closed++);
			Assert.True(Logged("TNBUnityConnector.TNBInitLib(TNBBillingProxy)"));
			Assert.True(Logged("TNBUnityConnector.TNBShowPurchase()"));
			// The first pause and resume closes the shop. The second pair shows that the close
			// callback runs only once, because the count stays at 1.
			Run("pause", "resume", "wait 0.1");
			Assert.Equal(1, closed);
			Run("pause", "resume", "wait 0.1");
			Assert.Equal(1, closed);
			// The message arrives as "item:id" text and reaches the callback split at the colon,
			// giving "coinpack_small" and "42".
			TNBBillingProxy.instance.SendMessage("OnReceiveMessage", "coinpack_small:42");
			Assert.Equal(new[] { "coinpack_small 42" }, received);
		}
		finally
		{
			TNBBillingProxy.PurchaseReceived = null;
		}
		// The log is cleared so the push checks see only lines written by the focus changes.
		log.Clear();
		Run("focus off");
		Assert.True(Logged("PushCommunication.OnStop()"));
		Run("focus on", "quit");
		Assert.True(Logged("PushCommunication.OnStart()"));
	}

	[Theory]
	[InlineData("", 3)]
	[InlineData("US", 1)]
	public void CountryLookupOfflinePollsUntilACodeIsSavedAndEndsCleanly(string saved, int requests)
	{
		// The scene's own lookup is destroyed and a new one is added after the saved code is set
		// and the game goes offline, so the new lookup starts in that state.
		var lookup = Find<AdMobPluginDemoScript>();
		Object.Destroy(lookup.gameObject);
		PlayerPrefs.SetString("LastCountryCode", saved);
		Run("offline");
		new GameObject("CountryLookup").AddComponent<AdMobPluginDemoScript>();
		log.Clear();
		// With no code saved, 6.5 seconds offline give three failed requests because the lookup
		// keeps polling. With "US" saved there is one request. In both cases the saved value is
		// left as it was.
		Run("wait 6.5", "quit");
		Assert.Equal(requests, log.Count(each => each.Contains("Cannot connect to destination host")));
		Assert.Equal(saved, PlayerPrefs.GetString("LastCountryCode"));
	}

	[Fact]
	public void MenuRunsTheContextMenuItemsOfTheSceneObjects()
	{
		// Spending 30 of the 100 starting coins leaves 70, which appears in the saved data after
		// one frame.
		Find<PlayerData>().SpendCoins(30);
		Run("wait 0.1");
		Assert.Contains("\"coins\":70", PlayerPrefs.GetString("LocalData"));
		Run("menu PlayerData Reset data storage");
		Assert.False(PlayerPrefs.HasKey("LocalData"));
		Run("menu UI Root Set settings");
		Assert.All(Object.FindObjectsOfType<dfButton>(), each => Assert.Equal(Find<UISetButtonSettings>().pressedColor, each.PressedBackgroundColor));
		Run("menu Effect Update queue", "menu Effect Run");
		var effect = Find<MaterialRenderQueueSetter>();
		Assert.Equal(effect.renderQueue, effect.GetComponent<ParticleSystemRenderer>().sharedMaterial.renderQueue);
		Assert.DoesNotContain(effect.GetComponentsInChildren<Component>(true), each => each is Collider || each is Rigidbody);
		// The output is swapped for a fresh writer so the menu line can be compared on its own,
		// then the old writer is put back.
		var screen = session.output;
		session.output = new StringWriter();
		Run("menu Level1 Copy to curve info");
		Assert.Equal("menu DefaultLevelInfo: Copy to curve info", session.output.ToString().Trim());
		session.output = screen;

		StartLevel(1);
		var sprites = Find<Level>().GetComponentsInChildren<SpriteRenderer>();
		// The expected orders are captured before the menu item runs: each sprite's current order
		// plus 2.
		var orders = sprites.Select(each => each.sortingOrder + 2).ToArray();
		Run("menu Level1(Clone) Add bias delta");
		Assert.Equal(orders, sprites.Select(each => each.sortingOrder));
		var gun = Find<GunAnimationController>();
		// One child is active and one inactive, each with an Animator. After Hook Components and
		// Win, only the active one has "Won" set.
		var active = Child(gun.gameObject, true).AddComponent<Animator>();
		var inactive = Child(gun.gameObject, false).AddComponent<Animator>();
		Run("menu Gun(Clone) Hook Components");
		var gunLevel = Find<LevelGunInstantiate>();
		// The level is cleared first, so only Setup can fill it with the Level component on the
		// same object.
		gunLevel.level = null;
		Run("menu Level1(Clone) Setup");
		Assert.Same(gunLevel.GetComponent<Level>(), gunLevel.level);
		log.Clear();
		Run("menu Curve Run test");
		Assert.Equal(2, log.Count(each => each.StartsWith("Timer: ")));
		Run("menu Level1(Clone) Win", "wait 2");
		Assert.Contains("window WinWindow", Screen());
		Assert.True(active.GetBool("Won"));
		Assert.False(inactive.GetBool("Won"));
	}

	[Fact]
	public void GenerateCutsTheMapTextureIntoTilesFromTheBottomUp()
	{
		var dataPath = EngineHost.dataPath;
		// The data path points to a unique temp folder while the test runs, and finally deletes
		// that folder and restores the old path.
		EngineHost.dataPath = Path.Combine(Path.GetTempPath(), "tiles-" + Guid.NewGuid().ToString("N"));
		try
		{
			// The top 32 rows of the 64 x 160 map are red.
			var map = Find<GenerateMapTextureTiles>().mapTexture;
			// i / width is the row index counted from the bottom. Rows 128 to 159 are red, which
			// is exactly the top 32 of the 160 rows.
			map.SetPixels(Enumerable.Range(0, map.width * map.height).Select(i => i / map.width >= 128 ? Color.red : default(Color)).ToArray());
			Run("menu MapTiles Generate");
			var folder = EngineHost.dataPath + "/Textures/Map Tiles";
			Assert.Equal(3, Directory.GetFiles(folder).Length);
			var tiles = Enumerable.Range(0, 3).Select(i =>
			{
				var tile = new Texture2D(1, 1);
				Assert.True(tile.LoadImage(File.ReadAllBytes(Path.Combine(folder, "Map Tile " + i + ".png"))));
				return tile;
			}).ToArray();
			// Cutting from the bottom in tiles 64 high gives 64 + 64 + 32 = 160 rows. The last
			// tile therefore covers rows 128 to 159 and is the only all-red one.
			Assert.Equal(new[] { (64, 64), (64, 64), (64, 32) }, tiles.Select(each => (each.width, each.height)));
			Assert.Equal(new[] { false, false, true }, tiles.Select(each => each.GetPixels(0, 0, each.width, each.height).All(pixel => pixel == Color.red)));
		}
		finally
		{
			if (Directory.Exists(EngineHost.dataPath)) Directory.Delete(EngineHost.dataPath, true);
			EngineHost.dataPath = dataPath;
		}
	}

	[Fact]
	public void ALostAndAWonLevelEachSendTheirResultToTheStatisticsServer()
	{
		// Binding to port 0 lets the system pick a free port. The listener is stopped at once so
		// the HttpListener can take that port.
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		var address = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		var server = GameScene.statisticsServer;
		GameScene.statisticsServer = address;
		using (var listener = new HttpListener())
		{
			try
			{
				listener.Prefixes.Add(address + "/");
				listener.Start();
				Session.StartGame();
				StartLevel(1);
				// The loop allows up to 12 × 5 = 60 seconds of game time for the level to be lost,
				// and stops as soon as the lose window shows.
				for (int i = 0; i < 12 && !Screen().Contains("window LoseWindow"); i++)
				{
					Run("wait 5");
				}
				var lost = Received(listener);
				Run("click LoseMapButton");
				StartLevel(1);
				Find<ScoreCounter>().score = 1234;
				Run("menu Level1(Clone) Win");
				var won = Received(listener);
				// MiniJSON gives numbers back as long, so the expected values are 1L. The lost
				// level reports a score of 0.
				Assert.Equal(new object[] { 1L, 1L, 0L, false }, new[] { "version", "level", "score", "won" }.Select(key => lost[key]));
				Assert.Equal(new object[] { 1L, 1L, 1234L, true }, new[] { "version", "level", "score", "won" }.Select(key => won[key]));
				Assert.IsType<long>(won["time"]);
				// Each of the two results logs "Query started" once.
				Assert.Equal(2, log.Count(each => each == "Query started"));
			}
			finally
			{
				GameScene.statisticsServer = server;
			}
		}
	}

	/// <summary>The result of the next query the listener receives, while frames run.</summary>
	Dictionary<string, object> Received(HttpListener listener)
	{
		var context = listener.GetContextAsync();
		for (int i = 0; i < 50 && !context.Wait(100); i++)
		{
			Run("wait 0.1");
		}
		Assert.True(context.IsCompleted);
		context.Result.Response.Close();
		Assert.Equal("/cgi-bin/log.py", context.Result.Request.Url.AbsolutePath);
		return (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(context.Result.Request.QueryString["json"]);
	}

	/// <summary>
	/// The callback fills the text during the 0.1 s wait. If no reply arrives within that time, the
	/// result is null.
	/// </summary>
	string Graph(string path)
	{
		string text = null;
		FB.API(path, Facebook.HttpMethod.GET, result => text = result.Text);
		Run("wait 0.1");
		return text;
	}

	static GameObject Child(GameObject parent, bool active)
	{
		var child = new GameObject("Child");
		child.transform.parent = parent.transform;
		child.SetActive(active);
		return child;
	}

	[Fact]
	public void SocialEditorToolsSaveLoadAndCleanTheGraph()
	{
		// The save writes 100 coins. Spending 40 and then loading overwrites the local data back
		// to 100.
		Run("click LoginButton", "wait 0.5");
		var playerData = Find<PlayerData>();
		Run("menu Social Save and overwrite");
		playerData.SpendCoins(40);
		Run("menu Social Load and overwrite", "wait 0.2");
		Assert.Contains("\"coins\":100", playerData.GetDataStorage().Serialize());
		Find<FacebookProgressTracker>().UpdateProgress(3);
		Run("wait 0.2");
		Assert.Contains("\"level_current\":3", Graph("me/objects/nomnom-test_:progress_token"));
		Run("menu Social Clean objects", "wait 0.2");
		Assert.Equal("{\"data\":[]}", Graph("me/objects/nomnom-test_:progress_data"));
		Assert.Equal("{\"data\":[]}", Graph("me/objects/nomnom-test_:progress_token"));

		// Loaded by the menu item, the friends are then answered at once from the cache.
		var friendData = Find<FacebookFriendData>();
		// Invalidate empties the cache so the menu item has to load the friends. The later
		// LoadFriendData call sets friends before the next line runs, without any wait.
		friendData.Invalidate();
		Run("menu Social Load friend data", "wait 0.2");
		IDictionary<string, UserData> friends = null;
		friendData.LoadFriendData(each => friends = each);
		Assert.Contains("Bob Example", friends.Values.Select(each => each.name));

		var network = Find<SocialNetwork>();
		// After the login the network no longer counts as a first login, and the reset menu item
		// sets the flag again.
		Assert.False(network.isFirstTimeLogin);
		Run("menu Social Reset first time login data");
		Assert.True(network.isFirstTimeLogin);
	}
}
