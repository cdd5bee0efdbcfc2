/*
 * Prints to the writer in two passes. First it walks each dfGUIManager's child controls depth
 * first. A visible window, label, button, text box or named picture gets one line, and any
 * children it has are indented under it. Then, if a level is loaded, it writes one line per
 * non-null chain and the gun's line.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// What a player would see: the visible windows with their labels, buttons, text boxes and named pictures, then each
/// ball chain of the loaded level (colour, distance along the curve, screen position) and the gun.
/// </summary>
public static class ScreenPrinter
{
	public static void Print(TextWriter output)
	{
		foreach (var root in Object.FindObjectsOfType<dfGUIManager>())
		{
			foreach (Transform child in root.transform)
			{
				PrintControl(output, child.GetComponent<dfControl>(), "");
			}
		}
		var level = Level.current;
		if (level == null)
		{
			return;
		}
		var camera = Camera.main;
		int index = 0;
		foreach (var sequence in level.sequences.Where(each => each != null))
		{
			var balls = sequence.GetElements().Where(each => each != null && each.distance > 0).Select(each =>
			{
				var screen = camera.WorldToScreenPoint(each.position);
				// Distance keeps two decimals and screen coordinates are rounded to whole pixels,
				// in the invariant culture so the text does not depend on the machine's locale.
				return string.Format(CultureInfo.InvariantCulture, "{0} {1:0.00} ({2:0},{3:0})", Describe(each), each.distance, screen.x, screen.y);
			});
			// Chains are numbered from 1, in level.sequences order, skipping null ones.
			output.WriteLine("chain " + ++index + ": " + string.Join(", ", balls));
			// A hint makes balls shine for a moment (Ball.Highlight: the SpecularScroll's renderer is on).
			var shining = sequence.GetElements().Where(each => each != null && each.GetComponentsInChildren<SpecularScroll>().Any(shine => shine.renderer != null && shine.renderer.enabled));
			if (shining.Any())
			{
				output.WriteLine("  shining: " + string.Join(", ", shining.Select(each => string.Format(CultureInfo.InvariantCulture, "{0} {1:0.00}", Describe(each), each.distance))));
			}
		}
		if (level.gun != null)
		{
			// Elements a chain owns are left out.
			var balls = level.gun.GetComponentsInChildren<BallSequenceElement>().Where(each => !each.isOwned).Select(Describe);
			output.WriteLine("gun: " + string.Join(", ", balls));
		}
	}

	static string Describe(BallSequenceElement element)
	{
		var kind = element.GetType().Name;
		var colour = element.skinnableSprite != null ? element.skinnableSprite.spriteType.ToString() : "";
		// A plain Ball prints only its colour; other kinds print their type name first, and Trim
		// drops the trailing space when there is no sprite.
		return kind == "Ball" ? colour : (kind + " " + colour).Trim();
	}

	static void PrintControl(TextWriter output, dfControl control, string indent)
	{
		if (control == null || !control.GetIsVisibleInHierarchy())
		{
			return;
		}
		// A control that carries a Window, or that some DFWindow names as its windowControl,
		// prints as a window even if it is also a label or button.
		var window = control.GetComponent<Window>() ?? Object.FindObjectsOfType<DFWindow>().FirstOrDefault(each => each.windowControl == control);
		string line = null;
		if (window != null)
		{
			line = "window " + control.name + " [" + window.windowType + "]";
		}
		else if (control is dfLabel)
		{
			line = "label " + control.name + ": \"" + ((dfLabel)control).Text + "\"";
		}
		else if (control is dfButton)
		{
			line = "button " + control.name + " \"" + ((dfButton)control).Text + "\"" + (control.GetIsEnabledInHierarchy() ? "" : " (disabled)");
		}
		else if (control is dfTextbox)
		{
			line = "textbox " + control.name + ": \"" + ((dfTextbox)control).Text + "\"";
		}
		else if (control is dfTextureSprite picture && picture.Texture != null && !string.IsNullOrEmpty(picture.Texture.name))
		{
			line = "sprite " + control.name + ": " + picture.Texture.name;
		}
		if (line != null)
		{
			output.WriteLine(indent + line);
			// Only a printed control deepens the indent, so the children of an unprinted container
			// line up with that container's own level.
			indent += "  ";
		}
		foreach (var child in control.Controls)
		{
			PrintControl(output, child, indent);
		}
	}
}
