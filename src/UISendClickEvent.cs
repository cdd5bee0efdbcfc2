using System;
using UnityEngine;

/// <summary>
/// Turns the touches on its control into Pressed/Released/Dragged with the screen position: dfGUI signals the mouse
/// events of the control to this component; a move counts as a drag while pressed.
/// </summary>
public class UISendClickEvent : MonoBehaviour {
	public static event Action<Vector2> Pressed;
	public static event Action<Vector2> Released;
	public static event Action<Vector2> Dragged;

	bool isPressed;

	void OnMouseDown(dfMouseEventArgs mouseEvent) {
		isPressed = true;
		if (Pressed != null)
			Pressed(mouseEvent.Position);
	}

	void OnMouseMove(dfMouseEventArgs mouseEvent) {
		if (isPressed && Dragged != null)
			Dragged(mouseEvent.Position);
	}

	void OnMouseUp(dfMouseEventArgs mouseEvent) {
		isPressed = false;
		if (Released != null)
			Released(mouseEvent.Position);
	}
}
