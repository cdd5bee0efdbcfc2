using System;
using UnityEngine;

/// <summary>
/// The recipe explanation shown when a recipe level starts; raises Shown.
/// </summary>
public class UIRecipeTutorial : MonoBehaviour {
	public static event Action Shown;
}
