using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code, the way Unity would load it: the camera, the managers, the dfGUI
/// windows with their controllers, the levels and their prefabs. Prefabs are kept under the inactive
/// "Prefabs" object, so they never wake; Instantiate makes live copies of them. The parts live in the
/// partial files beside this one: each part's Build uses what the parts built before it made, its Wire
/// what the later ones make. As when Unity loads a scene, every object is built first and woken
/// (Awake, OnEnable) only at the end, root by root in the order they were made.
/// </summary>
public partial class GameScene
{
	public GameObject prefabs;
	public dfGUIManager gui;

	// Set by GameScene.Shop.cs
	public PlayerData playerData;
	public LocalDataStorage localDataStorage;
	public Billing billing;
	public CoinPackInfo coinPackInfo;

	// Set by GameScene.Social.cs
	public SocialNetwork socialNetwork;

	// Set by GameScene.Levels.cs
	public List<LevelInfo> levels = new List<LevelInfo>();
	public LevelLoader levelLoader;
	public BoosterInfo boosterInfo;
	public PowerupInfo powerupInfo;

	/// <summary>Every window, by the name of its object (GameScene.Windows.cs and the others add theirs).</summary>
	public readonly Dictionary<string, Window> windows = new Dictionary<string, Window>();

	readonly List<GameObject> roots = new List<GameObject>();

	partial void BuildShop();
	partial void BuildSocial();
	partial void BuildLevels();
	partial void BuildWindows();
	partial void WireShop();
	partial void WireSocial();

	public static GameScene Build()
	{
		var scene = new GameScene();
		scene.prefabs = scene.Object("Prefabs");
		var camera = Add<Camera>(scene.Object("Main Camera"));
		camera.gameObject.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		// The GUI camera maps GUI pixels (origin top-left, y down) onto world units for the UI root at the origin.
		var guiCamera = Add<Camera>(scene.Object("GUI Camera"), each => each.orthographicSize = EngineHost.screenHeight / 2f);
		guiCamera.transform.position = new Vector3(EngineHost.screenWidth / 2f, -EngineHost.screenHeight / 2f, -10);
		scene.gui = Add<dfGUIManager>(scene.Object("UI Root"), manager => manager.RenderCamera = guiCamera);
		scene.BuildShop();
		scene.BuildSocial();
		scene.BuildLevels();
		scene.BuildWindows();
		scene.WireShop();
		scene.WireSocial();
		scene.BuildTools();
		foreach (var root in scene.roots.Where(each => each != scene.prefabs))
		{
			root.SetActive(true);
		}
		return scene;
	}

	/// <summary>
	/// The editor tools on the objects they serve (the level prefabs hold theirs): the buttons' pressed colour on the
	/// UI root, a particle effect (its render queue; the physics pieces it came with, to strip) and the map texture
	/// to cut into tiles.
	/// </summary>
	void BuildTools()
	{
		Add<UISetButtonSettings>(gui.gameObject, each => each.pressedColor = new Color(0.8f, 0.8f, 0.8f));
		var effect = Object("Effect");
		Add<MaterialRenderQueueSetter>(effect, each =>
		{
			each.particleSystem = Add<ParticleSystem>(effect);
			each.renderQueue = 3100;
		});
		Add<ParticleSystemRenderer>(effect);
		var debris = Object("Debris", effect.transform);
		Add<Collider>(debris);
		Add<Rigidbody>(debris);
		Add<RemoveChildCollidersAndRigidbodies>(effect);
		Add<GenerateMapTextureTiles>(Object("MapTiles"), each => each.mapTexture = new Texture2D(64, 160) { name = "map" });
	}

	/// <summary>A new object under parent; without one, a root that wakes when the scene is built.</summary>
	public GameObject Object(string name, Transform parent = null)
	{
		var result = new GameObject(name);
		if (parent != null)
		{
			result.transform.parent = parent;
		}
		else
		{
			result.SetActive(false);
			roots.Add(result);
		}
		return result;
	}

	/// <summary>Adds a component and sets its fields, as a scene file does; it wakes with its root.</summary>
	public static T Add<T>(GameObject target, Action<T> setup = null) where T : Component
	{
		var component = target.AddComponent<T>();
		if (setup != null)
		{
			setup(component);
		}
		return component;
	}

	/// <summary>A prefab: an active child of the inactive holder, so it wakes only in its copies.</summary>
	public GameObject Prefab(string name)
	{
		return Object(name, prefabs.transform);
	}

	public static T Asset<T>(string name, Action<T> setup) where T : ScriptableObject
	{
		var asset = ScriptableObject.CreateInstance<T>();
		asset.name = name;
		setup(asset);
		return asset;
	}

	/// <summary>A dfGUI control as a child of parent (the UI root when parent is null).</summary>
	public T Control<T>(dfControl parent, string name, Action<T> setup = null) where T : dfControl
	{
		var go = Object(name, (parent != null ? (Component)parent : gui).transform);
		return Add(go, setup);
	}

	public dfButton Button(dfControl parent, string name, string text)
	{
		return Control<dfButton>(parent, name, button => button.Text = text);
	}

	public dfLabel Label(dfControl parent, string name, string text = "")
	{
		return Control<dfLabel>(parent, name, label => label.Text = text);
	}

	/// <summary>
	/// A window: a hidden dfPanel under the UI root with a DFWindow on it (or on host). Only the Start window is
	/// built visible, so it opens itself on the first frame.
	/// </summary>
	public DFWindow NewWindow(string name, WindowType type, bool popup = false, GameObject host = null)
	{
		var panel = Control<dfPanel>(null, name, each => each.IsVisible = false);
		var window = Add<DFWindow>(host ?? panel.gameObject, each =>
		{
			each.windowControl = panel;
			each.windowType = type;
			each.isPopup = popup;
		});
		windows[name] = window;
		return window;
	}

	/// <summary>A button that closes the window on top (UIBackButton).</summary>
	public void BackButton(dfControl parent, string name, string text = "Close")
	{
		Add<UIBackButton>(Button(parent, name, text).gameObject);
	}

	/// <summary>A click on the control runs action, as a dfEventBinding in the scene does.</summary>
	public static void OnClick(dfControl control, Action action)
	{
		control.Click += (sender, args) => action();
	}

	/// <summary>
	/// Sets a private serialized field, standing for the value a scene file holds where the first
	/// commit expects the editor's Reset() to have filled it.
	/// </summary>
	public static void SetPrivate(object target, string field, object value)
	{
		for (var type = target.GetType(); type != null; type = type.BaseType)
		{
			var info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (info != null)
			{
				info.SetValue(target, value);
				return;
			}
		}
		throw new ArgumentException("no field " + field + " on " + target.GetType().Name);
	}

	/// <summary>Blank placeholder art.</summary>
	public static Sprite BlankSprite(string name)
	{
		var sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
		sprite.name = sprite.texture.name = name;
		return sprite;
	}

	/// <summary>A silent clip: playing it logs its name.</summary>
	public static AudioClip Clip(string name)
	{
		return AudioClip.Create(name, 44100, 1, 44100, false);
	}
}
