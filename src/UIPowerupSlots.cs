using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The chosen powerups. Sits on the drop panel (beside its UIDragSlot); slots[i] is the draggable
/// item of powerupInfo.powerups[i] (UIDragElement, UIPowerupSlot), and a powerup is chosen while
/// its item lies in the panel. Dropping an item in chooses it, clicking it sends it back home.
/// Raises GlobalEvents.OnPowerupListChange with the chosen entries when they change; a level hides
/// (and drops) the powerups it does not allow.
/// </summary>
public class UIPowerupSlots : MonoBehaviour {
	public UIPowerupSlot[] slots;
	public PowerupInfo powerupInfo;

	private dfControl panel;
	private dfControl[] homes;
	private bool isDirty;
	private PowerupInfo.PowerupEntry[] chosen = new PowerupInfo.PowerupEntry[0];

	private void Awake() {
		GlobalEvents.OnPrepareLevel.Register(this, OnPrepareLevel);
	}

	private void Start() {
		Init();
	}

	/// <summary>
	/// Sets the items up once, remembering where each one lives when it is not chosen.
	/// </summary>
	private void Init() {
		if (homes != null) {
			return;
		}
		panel = GetComponent<dfControl>();
		homes = slots.Select(each => each.GetComponent<dfControl>().Parent).ToArray();
		for (int i = 0; i < slots.Length; i++) {
			slots[i].Setup(powerupInfo.powerups[i]);
		}
	}

	public void Remove(PowerupInfo.PowerupEntry entry) {
		Init();
		int index = Array.IndexOf(powerupInfo.powerups, entry);
		if (index >= 0 && index < slots.Length && IsChosen(index)) {
			homes[index].AddControl(Item(index));
			Refresh();
		}
	}

	/// <summary>
	/// UIDragSlot moves the dropped item in during the same signal, so the choice is read at the end
	/// of the frame.
	/// </summary>
	private void OnDragDrop() {
		isDirty = true;
	}

	private void LateUpdate() {
		if (isDirty) {
			isDirty = false;
			Refresh();
		}
	}

	private void OnPrepareLevel(LevelInfo levelInfo) {
		Init();
		for (int i = 0; i < slots.Length; i++) {
			bool isAllowed = levelInfo.allowedPowerupTypes.Contains(powerupInfo.powerups[i].powerupType);
			if (!isAllowed && IsChosen(i)) {
				homes[i].AddControl(Item(i));
			}
			Item(i).IsVisible = isAllowed;
		}
		Refresh();
	}

	private dfControl Item(int index) {
		return slots[index].GetComponent<dfControl>();
	}

	private bool IsChosen(int index) {
		return Item(index).Parent == panel;
	}

	private void Refresh() {
		Init();
		var entries = Enumerable.Range(0, slots.Length).Where(IsChosen).Select(i => powerupInfo.powerups[i]).ToArray();
		if (!entries.SequenceEqual(chosen)) {
			chosen = entries;
			GlobalEvents.OnPowerupListChange.Call(chosen);
		}
	}
}
