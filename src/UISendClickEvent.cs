using System;
using UnityEngine;

/// <summary>
/// Turns the touches on its control into Pressed/Released/Dragged (screen positions).
/// </summary>
public class UISendClickEvent : MonoBehaviour {
	public static event Action<Vector2> Pressed;
	public static event Action<Vector2> Released;
	public static event Action<Vector2> Dragged;
}
