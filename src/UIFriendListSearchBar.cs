/*
 * Forwards every textbox edit as a search query and shows a placeholder label while the text is
 * null or empty.
 */
using System;
using System.Linq;
using UnityEngine;

public class UIFriendListSearchBar : MonoBehaviour {
    public dfTextbox inputLabel;
    public dfLabel emptyInputLabel;

    public event Action<string> SearchQueryChange;

    void Start() {
        // The handler is attached in Start, so edits made before Start are not forwarded.
        this.inputLabel.TextChanged += OnInputLabelOnTextChanged;
    }

    void OnEnable() {
        // Re-checks the placeholder each time the bar becomes enabled.
        this.UpdateState();
    }

    private void OnInputLabelOnTextChanged(dfControl control, string value) {
        this.SearchQueryChange(value);
        this.UpdateState();
    }

    private void UpdateState() {
        this.emptyInputLabel.IsVisible = (this.inputLabel.Text == null || !this.inputLabel.Text.Any());
    }
}
