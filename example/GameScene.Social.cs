/*
 * Wires the online features, statistics, sound and platform services onto new scene objects.
 * BuildSocial relies on playerData and localDataStorage from the shop part, and it adds a button
 * to the lives window, so that window and the player data must already exist. The conflict,
 * overtake and ask-lives windows are built here and handed to the components that open them.
 * WireSocial then adds login, logout and sound buttons to the start and map windows, so it must
 * run after those windows are registered in windows.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The social part of the scene: the Facebook network with its requests, friends, remote save and progress, the
/// saved-game conflict, overtake and ask-lives windows, the login and sound buttons, statistics, sound and music,
/// and the platform services (TNB shop proxy, push notifications, country lookup).
/// </summary>
public partial class GameScene
{
	/// <summary>The statistics backend: "Logging" (default), "Google" or "Test" (env STATISTICS_BACKEND).</summary>
	public static string statisticsBackend = Environment.GetEnvironmentVariable("STATISTICS_BACKEND") ?? "Logging";
	/// <summary>Where the level results go (env STATISTICS_SERVER): a server on this machine.</summary>
	public static string statisticsServer = Environment.GetEnvironmentVariable("STATISTICS_SERVER") ?? "http://127.0.0.1:8080";

	/// <summary>
	/// Public because the levels part and the sound buttons read this controller.
	/// </summary>
	public SoundEffectsController soundEffects;
	DFWindow conflictWindow, overtakeWindow;

	/// <summary>
	/// Each component is handed its collaborators as it is added, so the Add order follows their
	/// dependencies.
	/// </summary>
	partial void BuildSocial()
	{
		var social = Object("Social");
		var requests = Add<FacebookAppRequestManager>(social, each =>
		{
			each.inviteString = "Come and play with me!";
			each.inviteTitle = "Invite friends";
		});
		var friends = Add<FacebookFriendData>(social);
		socialNetwork = Add<FacebookSocialNetwork>(social, each => each.friendData = friends);
		// Unity keeps a serializable class field filled; the default user's avatar lets it be cached on logout.
		SetPrivate(socialNetwork, "defaultUserData", new UserData { name = "Player", avatarTexture = new Texture2D(64, 64) });
		Add<FacebookAppRequestListener>(social, each => each.appRequestManager = requests);
		var storage = Add<FacebookDataStorage>(social, each => each.localDataStorage = localDataStorage);
		var tracker = Add<FacebookProgressTracker>(social, each => each.objectNamespaceName = "nomnom-test_");
		Add<FacebookRemoteDataManager>(social, each =>
		{
			each.facebookDataStorage = storage;
			each.facebookProgressTracker = tracker;
			each.enableSaveData = true;
		});
		// Wakes before the serialization listener: on login the remote progress is loaded before it is saved.
		Add<RemoteDataStorage>(social, each =>
		{
			// BuildConflictWindow runs inside this setup and also fills the conflictWindow field.
			each.conflictScreen = BuildConflictWindow();
			each.playerData = playerData;
			each.localDataStorage = localDataStorage;
		});
		var serialization = Add<FacebookSerializationEventListener>(social);
		SetPrivate(serialization, "dataStorage", storage);
		SetPrivate(serialization, "playerData", playerData);
		Add<FacebookSystemEventListener>(social, each => each.friendData = friends);
		SetPrivate(Add<HelpRepliesListener>(social), "playerData", playerData);
		Add<LivesReplyListener>(social, each => each.playerData = playerData);
		BuildOvertakeWindow();
		var askLives = BuildAskLivesWindow();
		// The lives window's ask-friends button asks friends for lives while logged in.
		var ask = Button(((DFWindow)windows["LivesWindow"]).windowControl, "AskFriendsButton", "Ask friends");
		// Like the logout buttons, this button is only enabled while the player is logged in.
		Add<UIToggleStateOnLogin>(ask.gameObject, each => each.control = ask);
		OnClick(ask, askLives.Show);

		var statistics = Object("Statistics");
		// The backend is found by type name: "Google" gives GoogleStatistics, and an unknown name
		// falls back to LoggingStatistics.
		var backend = statistics.AddComponent(typeof(Statistics).Assembly.GetType(statisticsBackend + "Statistics") ?? typeof(LoggingStatistics));
		// Only the Google backend gets an analytics component beside it.
		if (backend is GoogleStatistics)
		{
			((GoogleStatistics)backend).googleAnalytics = Add<GoogleAnalyticsV3>(statistics);
		}
		Add<StatisticsEventAggregator>(statistics, each => each.playerData = playerData);
		// The {0} and {1} slots of the format take an id and a JSON payload.
		Add<CustomStarStatistics>(statistics, each => each.queryFormat = statisticsServer + "/cgi-bin/log.py?id={0}&json={1}");
		Add<SessionTimeLogger>(statistics);

		var sound = Object("Sound");
		soundEffects = Add<SoundEffectsController>(sound, each =>
		{
			// Fills every public clip field by reflection: a field x of type AudioClip gets clip
			// "x", and a field of type AudioClip[] gets "x1", "x2" and "x3".
			foreach (var field in typeof(SoundEffectsController).GetFields())
			{
				if (field.FieldType == typeof(AudioClip))
				{
					field.SetValue(each, Clip(field.Name));
				}
				else if (field.FieldType == typeof(AudioClip[]))
				{
					field.SetValue(each, Enumerable.Range(1, 3).Select(index => Clip(field.Name + index)).ToArray());
				}
			}
		});
		Add<GunSoundEffectsController>(sound, each => each.soundEffectsController = soundEffects);
		Add<CurveSoundEffectsController>(sound, each =>
		{
			// The curve's sound plays on its own looping source.
			each.audioSource = Add<AudioSource>(sound, source => source.loop = true);
			each.soundEffectsController = soundEffects;
		});
		var music = Object("Music");
		Add<BackgroundMusicController>(music, each =>
		{
			each.audioSource = Add<AudioSource>(music);
			// The two Game entries differ only by isDefault and isRecipe; the Lose music plays
			// once, as a popup.
			each.musicMaps = new[]
			{
				Music(WindowType.Start, "music_start"),
				Music(WindowType.Map, "music_map"),
				Music(WindowType.Game, "music_game", map => map.isDefault = true),
				Music(WindowType.Game, "music_recipe", map => map.isRecipe = true),
				Music(WindowType.Lose, "music_lose", map =>
				{
					map.shouldLoop = false;
					map.forPopup = true;
				}),
			};
		});

		Add<TNBBillingProxy>(Object("TNBBillingProxy"), each => each.isVerbose = true);
		Add<MEUnityPush>(Object("MEUnityPush"), each =>
		{
			each.projectId = "ballchain-example";
			each.bundleId = "com.example.ballchain";
			each.serverAddress = "https://push.example.com";
			each.requestNotifications = true;
		});
		Add<AdMobPluginDemoScript>(Object("CountryLookup"));
	}

	static BackgroundMusicController.MusicMap Music(WindowType type, string clip, Action<BackgroundMusicController.MusicMap> setup = null)
	{
		// Looping is the default; setup runs afterwards and may turn it off.
		var map = new BackgroundMusicController.MusicMap { windowType = type, audioClip = Clip(clip), shouldLoop = true };
		if (setup != null)
		{
			setup(map);
		}
		return map;
	}

	/// <summary>Asks which progress to keep when the one saved online differs; "yes" takes the online one.</summary>
	UISavedGameConflictScreen BuildConflictWindow()
	{
		conflictWindow = NewWindow("SavedGameConflictWindow", WindowType.None, true);
		var panel = conflictWindow.windowControl;
		Label(panel, "ConflictLabel", "The progress saved online differs from this device's. Use the online progress?");
		var screen = Add<UISavedGameConflictScreen>(conflictWindow.gameObject, each =>
		{
			each.currentWindow = conflictWindow;
			each.yesButton = Button(panel, "UseOnlineButton", "Use online progress");
			each.noButton = Button(panel, "KeepLocalButton", "Keep this device's");
		});
		conflictWindow.userData = screen;
		return screen;
	}

	void BuildOvertakeWindow()
	{
		overtakeWindow = NewWindow("OvertakeWindow", WindowType.None, true);
		var panel = overtakeWindow.windowControl;
		Label(panel, "OvertakeLabel", "You have overtaken a friend!");
		overtakeWindow.userData = Add<UIOvertakeScreen>(overtakeWindow.gameObject, each =>
		{
			each.winner = OvertakeEntity(panel, "Winner");
			each.loser = OvertakeEntity(panel, "Loser");
		});
		BackButton(panel, "OvertakeOkButton", "OK");
		// The LevelUnlockController sits on the same object as playerData, where the shop part
		// added it.
		playerData.GetComponent<LevelUnlockController>().overtakeScreen = (UIOvertakeScreen)overtakeWindow.userData;
	}

	UIOvertakeEntity OvertakeEntity(dfControl parent, string name)
	{
		var panel = Control<dfPanel>(parent, name);
		return Add<UIOvertakeEntity>(panel.gameObject, each =>
		{
			each.avatar = Control<dfTextureSprite>(panel, name + "Avatar");
			each.name = Label(panel, name + "Name");
			each.level = Label(panel, name + "Level");
		});
	}

	/// <summary>The friends to ask for lives: a search box, select all, one entry a friend (a click selects it).</summary>
	DFWindow BuildAskLivesWindow()
	{
		var askLivesWindow = NewWindow("AskLivesWindow", WindowType.None, true);
		var panel = askLivesWindow.windowControl;
		Label(panel, "AskLivesLabel", "Ask your friends for lives");
		// The entry prefab is a 400 x 48 button; the friend list builds its entries from this
		// prefab.
		var entryRoot = Add<dfButton>(Prefab("FriendEntry"), each => each.Size = new Vector2(400, 48));
		var entry = Add<UIFriendListEntry>(entryRoot.gameObject, each =>
		{
			each.avatar = Control<dfTextureSprite>(entryRoot, "FriendAvatar");
			each.nameLabel = Label(entryRoot, "FriendName");
			each.selectedMark = Label(entryRoot, "FriendSelectedMark", "selected");
			each.invitedMark = Label(entryRoot, "FriendInvitedMark", "asked");
		});
		var list = Control<dfPanel>(panel, "FriendList");
		var search = Control<dfPanel>(list, "FriendSearch");
		var selectAll = Button(list, "SelectAllButton", "Select all");
		var friendList = Add<UIFriendList>(list.gameObject, each =>
		{
			each.entryPrefab = entry;
			each.searchBar = Add<UIFriendListSearchBar>(search.gameObject, bar =>
			{
				bar.inputLabel = Control<dfTextbox>(search, "FriendSearchBox");
				bar.emptyInputLabel = Label(search, "FriendSearchHint", "Search friends");
			});
			each.selectAllButton = Add<UISelectAllButton>(selectAll.gameObject, button =>
			{
				button.root = selectAll;
				button.tick = Label(selectAll, "SelectAllTick", "all selected");
				// The tick starts hidden.
				button.tick.IsVisible = false;
			});
			each.container = Control<dfPanel>(list, "FriendListContainer");
		});
		askLivesWindow.userData = Add<UIAskLivesScreenController>(askLivesWindow.gameObject, each =>
		{
			each.askButton = Button(panel, "AskLivesButton", "Ask for lives");
			each.friendList = friendList;
		});
		BackButton(panel, "AskLivesCloseButton");
		return askLivesWindow;
	}

	partial void WireSocial()
	{
		// The start and map screens: log in and out (enabled while logged in), sound on and off.
		foreach (var name in new[] { "StartWindow", "MapWindow" })
		{
			var panel = ((DFWindow)windows[name]).windowControl;
			// The windows are looked up by name, so this needs StartWindow and MapWindow to exist.
			OnClick(Button(panel, "LoginButton", "Log in with Facebook"), socialNetwork.Login);
			var logout = Button(panel, "LogoutButton", "Log out");
			Add<UIToggleStateOnLogin>(logout.gameObject, each => each.control = logout);
			OnClick(logout, socialNetwork.Logout);
			var sound = Button(panel, "SoundButton", "Sound on");
			OnClick(sound, () => soundEffects.playSounds = !soundEffects.playSounds);
			// A static event gets one handler per window, so both sound buttons follow the same
			// setting; the null check skips a button Unity has destroyed.
			SoundEffectsController.PlaySoundsChanged += on =>
			{
				if (sound != null)
				{
					sound.Text = on ? "Sound on" : "Sound off";
				}
			};
		}
	}
}
