/// <summary>
/// "Restarts" level whenever the event is triggered.
/// </summary>
public class WindowEventRestartLevel : WindowEventListener 
{
    public LevelLoader levelLoader;

    /// <summary>
    /// Restarts in OnWillAppear, so the level is reset before the window becomes visible.
    /// </summary>
    public override void OnWillAppear()
    {
        levelLoader.RestartLevel();
    }

}
