using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The core UI: the start screen, the map with its level buttons, the level window chain a level click opens, the
/// game screen (HUD, boosters, input), pause, restart, win, lose, tutorials and the powerup choice. The clicks that
/// show a window, go back or load a level are the bindings the Unity scene held.
/// </summary>
public partial class GameScene
{
	static readonly Vector2 screenSize = new Vector2(EngineHost.screenWidth, EngineHost.screenHeight);

	partial void BuildWindows()
	{
		Add<dfLanguageManager>(gui.gameObject);
		var start = NewWindow("StartWindow", WindowType.Start);
		// The map's window sits on the map object that MapScroll moves (with MapScroll and the queue launcher, whose
		// hooks it calls); its control is the MapWindow panel.
		var map = NewWindow("MapWindow", WindowType.Map, false, Object("MapView"));
		var game = NewWindow("GameWindow", WindowType.Game);
		var levelWindow = BuildLevelWindow(game);
		var multi = BuildMultiLevelWindow(levelWindow);
		var gate = BuildGateWindow();
		var multiSwitch = Add<WindowIfMultipleLevelSwitch>(Object("MultiSwitchWindow"), each =>
		{
			each.windowIfTrue = multi;
			each.windowIfFalse = levelWindow;
		});
		var gateSwitch = Add<WindowIfLockedGateSwitch>(Object("GateSwitchWindow"), each =>
		{
			each.windowIfTrue = gate;
			each.windowIfFalse = multiSwitch;
		});
		windows["MultiSwitchWindow"] = multiSwitch;
		windows["GateSwitchWindow"] = gateSwitch;
		BuildStartWindow(start, map);
		BuildMapWindow(map, gateSwitch);
		BuildGameWindow(game, map, gateSwitch);
	}

	/// <summary>The start screen opens itself: its panel is built visible.</summary>
	void BuildStartWindow(DFWindow start, DFWindow map)
	{
		var panel = start.windowControl;
		panel.IsVisible = true;
		Label(panel, "TitleLabel", "Ball Chain");
		OnClick(Button(panel, "PlayButton", "Play"), map.Show);
		var fullVersion = Button(panel, "FullVersionButton", "Full version");
		OnClick(fullVersion, windows["FullVersionUnlockWindow"].Show);
		start.userData = Add<UIStartupScreenController>(panel.gameObject, each =>
		{
			each.playerData = playerData;
			each.fullVersionUnlockButton = fullVersion;
		});
	}

	/// <summary>
	/// The map: a world object (the map's window, MapScroll and MapViewBuilder on it, the Map's points under it: level i
	/// at point i - 1) that the scroll panel drags, and the window's panel with the level buttons pinned to the points.
	/// </summary>
	void BuildMapWindow(DFWindow map, Window levelWindow)
	{
		var panel = map.windowControl;
		var scrollPanel = Control<dfPanel>(panel, "MapScrollPanel", each => each.Size = screenSize);
		var buttons = Control<dfPanel>(panel, "MapButtons");
		var markers = Control<dfPanel>(panel, "MapMarkers");
		BackButton(panel, "MapBackButton", "Back");
		var view = map.gameObject;
		var points = Add<Map>(Object("Map", view.transform));
		for (int i = 0; i < levels.Count; i++)
		{
			Object("MapPoint" + (i + 1), points.transform).transform.position = new Vector3(i % 2 == 0 ? -1.5f : 1.5f, -3.5f + 2 * i, 0);
		}
		// The map art: from the bottom of the view to just above the last point.
		var top = Mathf.Max(5, 2 * levels.Count - 4);
		var art = Add<SpriteRenderer>(Object("MapArt", view.transform), each => each.sprite = BlankSprite("Map"));
		art.bounds = new Bounds(new Vector3(0, (top - 5) / 2f), new Vector3(6.7f, top + 5));
		var builder = Add<MapViewBuilder>(view);
		var scroll = Add<MapScroll>(view, each =>
		{
			each.map = points;
			each.mapViewBuilder = builder;
			each.playerData = playerData;
			each.scrollPanel = scrollPanel;
			each.mapButtonsContainer = buttons;
			each.topPadding = each.bottomPadding = 0.5f;
		});
		builder.map = points;
		builder.mapScroll = scroll;
		builder.playerData = playerData;
		builder.buttonsContainer = buttons;
		builder.buttonPrefab = LevelButtonPrefab();
		builder.levelWindow = levelWindow;
		builder.markersContainer = markers;
		builder.markerPrefab = FriendMarkerPrefab();
		// The windows that wait for the map: the saved-game conflict first, the overtake last.
		var queue = Add<WindowConditionalQueue>(view, each => each.windows = new Window[] { conflictWindow, overtakeWindow });
		Add<UIMapWindowQueueLauncher>(view, each => each.windowQueue = queue);
	}

	UIMapLevelButton LevelButtonPrefab()
	{
		var button = Add<dfButton>(Prefab("LevelButton"), each => each.Size = new Vector2(64, 64));
		return Add<UIMapLevelButton>(button.gameObject, each =>
		{
			each.button = button;
			each.lockIcon = Control<dfSprite>(button, "LevelLock");
			each.stars = Enumerable.Range(1, 3).Select(i => (dfControl)Label(button, "LevelStar" + i, "*")).ToArray();
		});
	}

	UIFriendProgressMarker FriendMarkerPrefab()
	{
		var root = Add<dfPanel>(Prefab("FriendMarker"), each => each.Size = new Vector2(60, 60));
		var follow = Add<dfFollowObject>(root.gameObject, each => each.enabled = false);
		var marker = Add<UIFriendProgressMarker>(root.gameObject, each =>
		{
			each.root = root;
			each.name = Label(root, "FriendName");
			each.avatarMain = Control<dfTextureSprite>(root, "FriendAvatar", avatar => avatar.Size = new Vector2(50, 50));
			each.avatarContainer = Control<dfSlicedSprite>(root, "FriendAvatars");
			each.avatarContainerGrid = Control<dfScrollPanel>(each.avatarContainer, "FriendAvatarGrid");
		});
		SetPrivate(marker, "dfFollow", follow);
		return marker;
	}

	/// <summary>
	/// The level start popup: the prepared level's title, the powerup choice (drag an item from the shelf onto the
	/// panel; a click sends it back), the powerup descriptions, and the play button that loads the level.
	/// </summary>
	DFWindow BuildLevelWindow(DFWindow game)
	{
		var window = NewWindow("LevelWindow", WindowType.None, true);
		var panel = window.windowControl;
		var title = Label(panel, "LevelTitle");
		var levelName = Label(panel, "LevelName");
		GlobalEvents.OnPrepareLevel.Register(window, info =>
		{
			title.Text = "Level " + LevelInfoManager.instance.GetLevelIndex(info);
			levelName.Text = info.name;
		});
		// Labels as containers, so the screen shows which powerups lie where.
		var shelf = Label(panel, "PowerupShelf", "Powerups");
		var chosen = Label(panel, "PowerupPanel", "Chosen (drag here)");
		Add<UIDragSlot>(chosen.gameObject);
		var slots = Add<UIPowerupSlots>(chosen.gameObject, each => each.powerupInfo = powerupInfo);
		slots.slots = (powerupInfo != null ? powerupInfo.powerups : new PowerupInfo.PowerupEntry[0]).Select(entry =>
		{
			var item = Button(shelf, "Powerup" + entry.powerupType, entry.name);
			Add<UIDragElement>(item.gameObject);
			return Add<UIPowerupSlot>(item.gameObject, each =>
			{
				each.powerupSlots = slots;
				each.icon = Control<dfSprite>(item, item.name + "Icon");
			});
		}).ToArray();
		OnClick(Button(panel, "PowerupInfoButton", "?"), BuildPowerupInfoWindow().Show);
		var play = Button(panel, "StartLevelButton", "Play");
		// The game screen is up before the level loads, so a window shown as the game starts (the lose help) stays over it.
		OnClick(play, game.Show);
		OnClick(play, Add<UILoadLevel>(Object("LoadLevel", play.transform)).OnClick);
		BackButton(panel, "LevelCloseButton");
		return window;
	}

	DFWindow BuildPowerupInfoWindow()
	{
		var window = NewWindow("PowerupInfoWindow", WindowType.None, true);
		var panel = window.windowControl;
		Label(panel, "PowerupInfoTitle", "Powerups");
		var item = Add<dfPanel>(Prefab("PowerupDescription"));
		var description = Add<UIDescriptionListItem>(item.gameObject, each =>
		{
			each.title = Label(item, "PowerupTitle");
			each.description = Label(item, "PowerupText");
			each.background = Control<dfSprite>(item, "PowerupPicture");
		});
		var list = Control<dfScrollPanel>(panel, "PowerupList");
		SetPrivate(Add<UIDescriptionListBuilder>(list.gameObject, each => each.descriptionItem = description), "powerupInfo", powerupInfo);
		BackButton(panel, "PowerupInfoBackButton", "Back");
		return window;
	}

	/// <summary>A multi-level group: the player's stars, the variants with the stars each needs, and the play button.</summary>
	DFWindow BuildMultiLevelWindow(Window levelWindow)
	{
		var window = NewWindow("MultiLevelWindow", WindowType.None, true);
		var panel = window.windowControl;
		var controller = Add<UIMultipleLevelWindow>(panel.gameObject, each =>
		{
			each.playerData = playerData;
			each.starsLabel = Label(panel, "MultiLevelStars");
			each.entriesLabel = Label(panel, "MultiLevelEntries");
			each.levelWindow = levelWindow;
		});
		OnClick(Button(panel, "MultiLevelPlayButton", "Play"), controller.Play);
		BackButton(panel, "MultiLevelBackButton", "Back");
		return window;
	}

	/// <summary>
	/// A locked gate: the level it stands for is not played (it has no prefab), so this window only says so.
	/// </summary>
	DFWindow BuildGateWindow()
	{
		var window = NewWindow("GateWindow", WindowType.None, true);
		Label(window.windowControl, "GateLabel", "Locked gate");
		BackButton(window.windowControl, "GateBackButton", "Back");
		return window;
	}

	/// <summary>The game screen and the windows shown over it: pause, restart, win, lose, the tutorials.</summary>
	void BuildGameWindow(DFWindow game, DFWindow map, Window levelWindow)
	{
		var panel = game.windowControl;
		Add<UISendClickEvent>(Control<dfPanel>(panel, "GameInput", each => each.Size = screenSize).gameObject);
		var score = Label(panel, "ScoreLabel", "0");
		var level = Label(panel, "LevelLabel");
		var bar = Control<dfPanel>(panel, "ScoreBar");
		var fill = Control<dfSprite>(bar, "ScoreFill", each =>
		{
			each.Size = new Vector2(300, 20);
			each.FillAmount = 0;
		});
		var progress = Add<UIScoreProgressBar>(bar.gameObject, each =>
		{
			each.fill = fill;
			each.markers = Enumerable.Range(1, 3).Select(i => (dfControl)Control<dfSprite>(bar, "StarMarker" + i, marker => marker.Size = new Vector2(20, 20))).ToArray();
		});
		ModeSpecific(bar, true, false, false);
		starsController.scoreProgressBar = progress;
		var boosters = Control<dfPanel>(panel, "BoosterList");
		var boosterList = Add<UIBoosterList>(boosters.gameObject, each =>
		{
			each.boosterInfo = boosterInfo;
			each.buttonPrefab = BoosterButtonPrefab();
			each.owner = boosters;
			each.playerData = playerData;
		});
		// The copies made on the first load take their booster's name (OnGameStarted follows OnLevelWasLoaded).
		GlobalEvents.OnGameStarted.Register(boosters, () =>
		{
			foreach (var each in boosters.GetComponentsInChildren<UIBoosterButton>())
			{
				foreach (var entry in boosterInfo.boosters.Where(entry => each.ContainsBoosterType(entry.booster.boosterType)))
				{
					each.name = "Booster" + entry.booster.boosterType;
					each.countLabel.name = each.name + "Count";
				}
			}
		});
		var recipe = Label(panel, "RecipeCounter");
		Add<UIRecipeCounter>(recipe.gameObject, each => each.label = recipe);
		ModeSpecific(recipe, false, true, false);
		var recipeInfo = Button(panel, "RecipeInfoButton", "?");
		ModeSpecific(recipeInfo, false, true, false);
		OnClick(recipeInfo, BuildRecipeTutorialWindow().Show);
		var feedback = Label(panel, "FeedbackLabel");
		feedback.IsVisible = false;
		Add<FeedbackEffectController>(panel.gameObject, each => each.label = feedback);
		Add<UIPuzzleModeScreenController>(panel.gameObject, each => each.ballQueue = PuzzleQueue(panel));
		var tutorial = BuildTutorialWindow();
		Add<WindowEventShowTutorialOnWindowAppear>(panel.gameObject, each => each.tutorialWindowController = tutorial);
		game.userData = Add<UIGameScreenController>(panel.gameObject, each =>
		{
			each.levelLoader = levelLoader;
			each.scoreLabel = score;
			each.levelLabel = level;
			each.levelLabelTitle = "Level";
			each.boosterList = boosterList;
		});

		var restart = NewWindow("RestartConfirmWindow", WindowType.RestartConfirm, true);
		Label(restart.windowControl, "RestartLabel", "The level starts again. Ready?");
		Add<WindowEventRestartLevel>(restart.windowControl.gameObject, each => each.levelLoader = levelLoader);
		Pauses(restart);
		BackButton(restart.windowControl, "ContinueButton", "Go");

		var pause = NewWindow("PauseWindow", WindowType.None, true);
		Label(pause.windowControl, "PauseLabel", "Paused");
		Pauses(pause);
		BackButton(pause.windowControl, "ResumeButton", "Resume");
		Action toRestart = () =>
		{
			WindowManager.Back();
			restart.Show();
		};
		OnClick(Button(pause.windowControl, "RestartButton", "Restart"), toRestart);
		ToMap(Button(pause.windowControl, "PauseMapButton", "Map"), map);
		OnClick(Button(panel, "PauseButton", "Pause"), pause.Show);

		var lose = NewWindow("LoseWindow", WindowType.Lose, true);
		Label(lose.windowControl, "LoseLabel", "Level failed");
		Add<UIShowOnGameOver>(lose.windowControl.gameObject, each => each.windowManager = WindowType.Lose);
		OnClick(Button(lose.windowControl, "RetryButton", "Retry"), toRestart);
		ToMap(Button(lose.windowControl, "LoseMapButton", "Map"), map);

		var win = NewWindow("WinWindow", WindowType.None, true);
		var winPanel = win.windowControl;
		Label(winPanel, "WinLabel", "Level complete!");
		var stars = Enumerable.Range(1, 3).Select(i => Label(winPanel, "WinStar" + i, "*")).ToArray();
		Add<WinScreenEventListener>(winPanel.gameObject, each =>
		{
			each.playerData = playerData;
			each.starOne = stars[0];
			each.starTwo = stars[1];
			each.starThree = stars[2];
		});
		Add<UIShowOnGameWon>(winPanel.gameObject, each =>
		{
			each.window = win;
			each.scoreLabel = Label(winPanel, "WinScoreLabel");
			each.rewardLabel = Label(winPanel, "WinRewardLabel");
		});
		var next = Button(winPanel, "WinNextButton", "Next");
		ToMap(next, map);
		OnClick(next, levelLoader.PrepareNextLevel);
		OnClick(next, levelWindow.Show);
		ToMap(Button(winPanel, "WinMapButton", "Map"), map);
	}

	/// <summary>Leaves the level for the map (the map is below in the stack: showing it closes the game screen).</summary>
	static void ToMap(dfButton button, Window map)
	{
		Add<UIUnloadLevelOnClick>(button.gameObject);
		OnClick(button, map.Show);
	}

	static void Pauses(DFWindow window)
	{
		Add<WindowEventPause>(window.windowControl.gameObject, each => each.pauseOnShow = each.unpauseOnHide = each.forcePauseWhileVisible = true);
	}

	static void ModeSpecific(dfControl control, bool inDefault, bool inRecipe, bool inPuzzle)
	{
		SetPrivate(Add<UIModeSpecificDisplay>(control.gameObject, each =>
		{
			each.showInDefaultMode = inDefault;
			each.showInRecipeMode = inRecipe;
			each.showInPuzzleMode = inPuzzle;
		}), "control", control);
	}

	/// <summary>One booster button (copied per booster on the first level load; named Booster&lt;type&gt; then).</summary>
	UIBoosterButton BoosterButtonPrefab()
	{
		var button = Add<dfButton>(Prefab("BoosterButton"), each => each.Size = new Vector2(80, 80));
		var highlight = Control<dfSprite>(button, "BoosterHighlight");
		highlight.gameObject.SetActive(false);
		var count = Control<dfPanel>(button, "BoosterCountPanel");
		return Add<UIBoosterButton>(button.gameObject, each =>
		{
			each.button = button;
			each.timerFill = Control<dfSprite>(button, "BoosterTimer");
			each.countLabel = Label(count, "BoosterCount");
			each.countControl = count;
			each.addBoostIcon = Control<dfSprite>(button, "BoosterAdd");
			each.highlightObject = Add<dfTweenComponentBase>(highlight.gameObject);
		});
	}

	UIPuzzleModeBallQueue PuzzleQueue(dfControl parent)
	{
		var queue = Control<dfPanel>(parent, "PuzzleQueue", each => each.Size = new Vector2(400, 48));
		var ball = Add<dfPanel>(Prefab("QueueBall"), each => each.Size = new Vector2(48, 48));
		Control<dfTextureSprite>(ball, "QueueBallSprite");
		ModeSpecific(queue, false, false, true);
		return Add<UIPuzzleModeBallQueue>(queue.gameObject, each =>
		{
			each.queueHeadRoot = Control<dfPanel>(queue, "PuzzleQueueHead", head => head.Size = new Vector2(48, 48));
			each.queueRoot = Control<dfPanel>(queue, "PuzzleQueueRest", rest => rest.Size = new Vector2(352, 48));
			each.ballToken = ball;
			each.splitToken = Add<dfSprite>(Prefab("QueueSplit"));
		});
	}

	/// <summary>The level's tutorial pages, shown when the game screen appears; the OK button waits out its timer.</summary>
	UITutorialWindowController BuildTutorialWindow()
	{
		var window = NewWindow("TutorialWindow", WindowType.None, true);
		var panel = window.windowControl;
		Pauses(window);
		var ok = Button(panel, "TutorialOkButton", "OK");
		var page = Add<UITutorialWindow>(panel.gameObject, each =>
		{
			each.header = Label(panel, "TutorialHeader");
			each.picture = Control<dfTextureSprite>(panel, "TutorialPicture");
			each.caption = Label(panel, "TutorialCaption");
			each.description = Label(panel, "TutorialText");
			each.okButton = ok;
			each.okButtonTimer = Control<dfSprite>(ok, "TutorialOkTimer");
		});
		return Add<UITutorialWindowController>(panel.gameObject, each =>
		{
			each.window = window;
			each.tutorialWindow = page;
		});
	}

	DFWindow BuildRecipeTutorialWindow()
	{
		var window = NewWindow("RecipeTutorialWindow", WindowType.None, true);
		var panel = window.windowControl;
		Label(panel, "RecipeTutorialText", "Shoot the recipe's balls onto each plate, in order.");
		Add<UIRecipeTutorial>(panel.gameObject);
		Pauses(window);
		BackButton(panel, "RecipeTutorialOkButton", "OK");
		return window;
	}
}
