/*
 * Runs a yes/no dialog: ScheduleShow arms it and stores a callback, the buttons record the answer
 * in lastResult and hide the window, and disappearing clears the flag and runs the callback.
 */
using UnityEngine;
using Zenject;

public class UISavedGameConflictScreen : WindowEventListener, IWindowDisplayCondition {
  public Window currentWindow;
  public dfButton yesButton;
  public dfButton noButton;

  public bool shouldShow;
  private System.Action onHideCallback;

  public bool lastResult { get; private set; }

  void Start()
  {
    yesButton.Click += (dfControl control, dfMouseEventArgs eventArgs) => {
      lastResult = true;
      currentWindow.Hide();
    };

    noButton.Click += (dfControl control, dfMouseEventArgs eventArgs) => {
      lastResult = false;
      currentWindow.Hide();
    };
  }

  public bool CanBeShown()
  {
    return shouldShow;
  }

  public void ScheduleShow(System.Action onHide)
  {
    // CanBeShown reads this flag; it stays true until the window disappears.
    shouldShow = true;
    onHideCallback = onHide;
  }

  public override void OnWillDisappear()
  {
    shouldShow = false;
    onHideCallback();
    onHideCallback = null;
  }
}
