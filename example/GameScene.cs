using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code, the way Unity would load it: the camera, the managers, the dfGUI
/// windows with their controllers, the levels and their prefabs. Prefabs are kept under the inactive
/// "Prefabs" object, so they never wake; Instantiate makes live copies of them. The parts live in the
/// partial files beside this one. As when Unity loads a scene, every object is built first and
/// woken (Awake, OnEnable) only at the end, root by root in the order they were made.
/// </summary>
public partial class GameScene
{
	public GameObject prefabs;
	public Camera camera;
	public dfGUIManager gui;

	readonly List<GameObject> roots = new List<GameObject>();

	public static GameScene Build()
	{
		var scene = new GameScene();
		scene.prefabs = scene.Object("Prefabs");
		scene.camera = Add<Camera>(scene.Object("Main Camera"));
		scene.camera.gameObject.tag = "MainCamera";
		scene.camera.transform.position = new Vector3(0, 0, -10);
		scene.gui = Add<dfGUIManager>(scene.Object("UI Root"));
		foreach (var root in scene.roots.Where(each => each != scene.prefabs))
		{
			root.SetActive(true);
		}
		return scene;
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

	public static T Asset<T>(string name, Action<T> setup = null) where T : ScriptableObject
	{
		var asset = ScriptableObject.CreateInstance<T>();
		asset.name = name;
		if (setup != null)
		{
			setup(asset);
		}
		return asset;
	}

	/// <summary>A dfGUI control as a child of parent (the UI root when parent is null).</summary>
	public T Control<T>(dfControl parent, string name, Action<T> setup = null) where T : dfControl
	{
		var go = Object(name, (parent != null ? (Component)parent : gui).transform);
		return Add(go, setup);
	}

	public dfButton Button(dfControl parent, string name, string text, Action<dfButton> setup = null)
	{
		return Control<dfButton>(parent, name, button =>
		{
			button.Text = text;
			if (setup != null)
			{
				setup(button);
			}
		});
	}

	public dfLabel Label(dfControl parent, string name, string text = "")
	{
		return Control<dfLabel>(parent, name, label => label.Text = text);
	}

	/// <summary>A click on the control runs action, as a dfEventBinding in the scene does.</summary>
	public static void OnClick(dfControl control, Action action)
	{
		control.Click += (sender, args) => action();
	}
}
