/*
 * Keeps one UIBoosterButton per booster entry and rebinds them on every level load, marking each
 * booster unlocked when the level allows its type. Highlight finds the first button holding the
 * given entry or type and does nothing when none matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UIBoosterList : MonoBehaviour {

	public BoosterInfo boosterInfo;
	public UIBoosterButton buttonPrefab;
	public dfControl owner;
	public PlayerData playerData;

	private List<UIBoosterButton> instances = new List<UIBoosterButton>();

	private void Awake() {
		GlobalEvents.OnLevelWasLoaded.Register(this, LevelWasLoaded);
	}

	public void Highlight(BoosterInfo.BoosterEntry boosterEntry) {
		var result = instances.FirstOrDefault(@where => @where.ContainsBooster(boosterEntry));
		if (result != null) {
			result.Highlight();
		}
	}

	public void Highlight(BoosterType boosterType) {
		var button = instances.FirstOrDefault(@where => @where.ContainsBoosterType(boosterType));
		if (button != null) {
			button.Highlight();
		}
	}

	private void LevelWasLoaded(LevelInfo levelInfo) {
		// Buttons are created only on the first load and reused afterwards.
		if (instances.IsEmpty()) {
			for (int i = 0; i < boosterInfo.boosters.Length; ++i) {
				UIBoosterButton instance = owner.AddPrefabUnsafe(buttonPrefab.gameObject).GetComponent<UIBoosterButton>();
				instances.Add(instance);
			}
		}
		List<BoosterInfo.BoosterEntry> list = boosterInfo.boosters.ToList();
		// Buttons are filled in entry index order, not array order; the loop stops when buttons
		// run out.
		list.Sort((a, b) => a.index.CompareTo(b.index));
		var buttonIterator = instances.GetEnumerator();
		foreach (var boosterEntry in list) {
			if (!buttonIterator.MoveNext()) {
				break;
			}
			var button = buttonIterator.Current;
			bool isUnlocked = levelInfo.allowedBoosterTypes.Contains(boosterEntry.booster.boosterType);
			button.Setup(boosterEntry, playerData, isUnlocked);
		}
	}
}
