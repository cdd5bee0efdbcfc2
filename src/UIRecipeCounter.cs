/*
 * Shows the recipe progress pair with format, in green once the first value reaches the second,
 * e.g. 5/5, and in red below it, e.g. 3/5.
 */
using UnityEngine;
using System.Monads;

public class UIRecipeCounter : MonoBehaviour {

	public dfLabel label;
	public string format = "{0}/{1}";
	public Color colorBad = Color.red;
	public Color colorGood = Color.green;

	private void Awake() {
		GlobalEvents.OnRecipeCountChange.Register(this, OnRecipeCounterChange);
	}

	private void OnRecipeCounterChange(Tuple<int, int> tuple) {
		label.Text = string.Format(format, tuple.Item1, tuple.Item2);
		label.Color = tuple.Item1 >= tuple.Item2 ? colorGood : colorBad;
	}

}
