using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Issue 12: the payment test screen, the TNB shop proxy, push, the country lookup and the editor tools.</summary>
public class ServicesToolsTests : GameTest
{
	public ServicesToolsTests() : base(SampleGraph()) { }

	static string SampleGraph()
	{
		var dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "stubs/Facebook/sample-graph.json"))) dir = Path.GetDirectoryName(dir);
		return Path.Combine(dir, "stubs/Facebook/sample-graph.json");
	}

	/// <summary>Runs the method the editor lists under that context-menu item.</summary>
	static void Menu(object target, string item, params object[] args)
	{
		for (var type = target.GetType(); ; type = type.BaseType)
		{
			var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(m => m.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == item));
			if (method != null) { method.Invoke(target, args); return; }
		}
	}

	static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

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
		TNBBillingProxy.PurchaseReceived = (item, id) => received.Add(item + " " + id);
		try
		{
			TNBBillingProxy.instance.ShowShop(() => closed++);
			Assert.True(Logged("TNBUnityConnector.TNBInitLib(TNBBillingProxy)"));
			Assert.True(Logged("TNBUnityConnector.TNBShowPurchase()"));
			Run("pause", "resume", "wait 0.1");
			Assert.Equal(1, closed);
			Run("pause", "resume", "wait 0.1");
			Assert.Equal(1, closed);
			TNBBillingProxy.instance.SendMessage("OnReceiveMessage", "coinpack_small:42");
			Assert.Equal(new[] { "coinpack_small 42" }, received);
		}
		finally
		{
			TNBBillingProxy.PurchaseReceived = null;
		}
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
		var lookup = Find<AdMobPluginDemoScript>();
		Object.Destroy(lookup.gameObject);
		PlayerPrefs.SetString("LastCountryCode", saved);
		Run("offline");
		new GameObject("CountryLookup").AddComponent<AdMobPluginDemoScript>();
		log.Clear();
		Run("wait 6.5", "quit");
		Assert.Equal(requests, log.Count(each => each.Contains("Cannot connect to destination host")));
		Assert.Equal(saved, PlayerPrefs.GetString("LastCountryCode"));
	}

	[Fact]
	public void EditorToolsDoWhatTheirNamesSay()
	{
		Find<PlayerData>().SpendCoins(30);
		Run("wait 0.1");
		Assert.Contains("\"coins\":70", PlayerPrefs.GetString("LocalData"));
		Menu(Find<LocalDataStorage>(), "Reset data storage");
		Assert.False(PlayerPrefs.HasKey("LocalData"));

		var settings = new GameObject("ButtonSettings").AddComponent<UISetButtonSettings>();
		settings.pressedColor = Color.red;
		Menu(settings, "Set settings");
		Assert.All(Object.FindObjectsOfType<dfButton>(), each => Assert.Equal(Color.red, each.PressedBackgroundColor));

		StartLevel(1);
		var gun = Find<GunAnimationController>();
		var active = Child(gun.gameObject, true).AddComponent<Animator>();
		var inactive = Child(gun.gameObject, false).AddComponent<Animator>();
		Menu(gun, "Hook Components");
		var gunLevel = Find<LevelGunInstantiate>();
		gunLevel.level = null;
		Menu(gunLevel, "Setup");
		Assert.Same(gunLevel.GetComponent<Level>(), gunLevel.level);
		var curve = Find<ComplexNURBS>();
		var spline = curve.gameObject.AddComponent<SplinePerformanceTest>();
		spline.curve = curve;
		log.Clear();
		Menu(spline, "Run test");
		Assert.Equal(2, log.Count(each => each.StartsWith("Timer: ")));
		Menu(Find<GAGameplayController>(), "Win");
		Run("wait 2");
		Assert.Contains("window WinWindow", Screen());
		Assert.True(active.GetBool("Won"));
		Assert.False(inactive.GetBool("Won"));

		var root = new GameObject("Effect");
		var particles = root.AddComponent<ParticleSystem>();
		var renderer = root.AddComponent<ParticleSystemRenderer>();
		var queue = root.AddComponent<MaterialRenderQueueSetter>();
		queue.particleSystem = particles;
		queue.renderQueue = 3100;
		Menu(queue, "Update queue");
		Assert.Equal(3100, renderer.sharedMaterial.renderQueue);
		var shown = Child(root, true);
		var hidden = Child(root, false);
		foreach (var each in new[] { root, shown, hidden }) { each.AddComponent<Collider>(); each.AddComponent<Rigidbody>(); each.AddComponent<SpriteRenderer>().sortingOrder = 5; }
		Menu(root.AddComponent<SetSpriteRenderBias>(), "Add bias delta");
		Assert.Equal(new[] { 7, 7, 5 }, new[] { root, shown, hidden }.Select(each => each.GetComponent<SpriteRenderer>().sortingOrder));
		Menu(root.AddComponent<RemoveChildCollidersAndRigidbodies>(), "Run");
		Assert.DoesNotContain(root.GetComponentsInChildren<Component>(true), each => each is Collider || each is Rigidbody);
		Assert.Equal(3, root.GetComponentsInChildren<SpriteRenderer>(true).Length);
	}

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
		Run("click LoginButton", "wait 0.5");
		var playerData = Find<PlayerData>();
		var storage = Find<FacebookDataStorage>();
		Menu(storage, "Save and overwrite");
		playerData.SpendCoins(40);
		Menu(storage, "Load and overwrite");
		Run("wait 0.2");
		Assert.Contains("\"coins\":100", playerData.GetDataStorage().Serialize());
		Menu(storage, "Clean objects");
		Run("wait 0.2");
		Assert.Equal("{\"data\":[]}", Graph("me/objects/nomnom-test_:progress_data"));
		var tracker = Find<FacebookProgressTracker>();
		tracker.UpdateProgress(3);
		Run("wait 0.2");
		Assert.Contains("\"level_current\":3", Graph("me/objects/nomnom-test_:progress_token"));
		Menu(tracker, "Clean objects");
		Run("wait 0.2");
		Assert.Equal("{\"data\":[]}", Graph("me/objects/nomnom-test_:progress_token"));

		IDictionary<string, UserData> friends = null;
		Menu(Find<FacebookFriendData>(), "Load friend data", new Action<IDictionary<string, UserData>>(each => friends = each));
		Run("wait 0.2");
		Assert.Contains("Bob Example", friends.Values.Select(each => each.name));

		var network = Find<SocialNetwork>();
		Assert.False(network.isFirstTimeLogin);
		Menu(network, "Reset first time login data");
		Assert.True(network.isFirstTimeLogin);
	}
}
