/*
 * Acts as a checkbox whose checked state is the tick's visibility, toggled on each click of the
 * root control.
 */
using System;
using UnityEngine;

public class UISelectAllButton : MonoBehaviour {
    public dfControl tick;

    public event Action Click;

    public bool isEnabled {
        get {
            return this.tick.IsVisible;
        }
    }

    public dfControl root;
    void Reset() {
        // Reset fills root with the component on the same GameObject.
        this.GetComponent(out this.root);
    }

    void Start() {
        this.root.Click += RootOnClick;
    }

    private void RootOnClick(dfControl control, dfMouseEventArgs mouseEvent) {
        this.tick.IsVisible = !this.tick.IsVisible;
        // Click is raised after the toggle, so handlers read the new isEnabled value.
        if (this.Click != null) {
            this.Click();
        }
    }

    /// <summary>
    /// This does not raise Click.
    /// </summary>
    public void SetUnchecked() {
        this.tick.IsVisible = false;
    }
}
