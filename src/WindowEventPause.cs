/*
 * Pauses the game through Time.timeScale while a window is shown, and may restore normal speed
 * when the window hides.
 */
using UnityEngine;

public class WindowEventPause : WindowEventListener {
    public bool pauseOnShow;
    public bool unpauseOnHide;
    public bool forcePauseWhileVisible;

    void Start() {
        // Update stays off until the window appears.
        this.enabled = false;
    }

    void Update() {
        if (this.forcePauseWhileVisible) {
            // Applied every frame, this overrides any timeScale change made while the window is
            // visible.
            Time.timeScale = 0f;
        }
    }

    public override void OnWillAppear() {
        if (this.pauseOnShow) {
            Time.timeScale = 0f;
        }
        this.enabled = true;
    }
    public override void OnDidDisappear() {
        this.enabled = false;
        if (this.unpauseOnHide) {
            Time.timeScale = 1f;
        }
    }
}
