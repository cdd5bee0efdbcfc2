/*
 * Marks difficulty elements as enabled up to a chosen index and disables the rest, centring the
 * arrow horizontally over the last enabled element.
 */
using System;
using UnityEngine;

public class UIDifficultyBar : MonoBehaviour {
	public UIDifficultyElement[] difficultyElements;

	public dfControl arrow;

	[Serializable]
	public class UIDifficultyElement {
		public dfControl root;

		public void SetActive(bool value) {
			this.root.IsEnabled = value;
		}
	}

	public void SetDifficulty(int index) {
		for (int i = 0; i < this.difficultyElements.Length; i++) {
			UIDifficultyElement element = this.difficultyElements[i];
			// The arrow moves for each element up to index, so it ends on the one at index. For
			// index 2 it passes over elements 0 and 1 and stops centred on 2. With a negative
			// index it stays where it was.
			if (i <= index) {
                this.arrow.Position = new Vector2(
                    element.root.Position.x + element.root.Size.x * 0.5f - this.arrow.Size.x * 0.5f,
                    this.arrow.Position.y
                );
			}
            element.SetActive(i <= index);
		}
	}
}
