/// <summary>
/// Condition that holds when the most recently prepared level is a MultipleLevelInfo; it stays
/// false until a level is prepared.
/// </summary>
public class WindowIfMultipleLevelSwitch : WindowConditionSwitch
{
    private bool isTrue;

    private void Awake()
    {
        GlobalEvents.OnPrepareLevel.Register(this, OnPrepareLevel);
    }

    private void OnPrepareLevel(LevelInfo levelInfo)
    {
        isTrue = levelInfo is MultipleLevelInfo;
    }

    public override bool CheckCondition()
    {
        return isTrue;
    }
}
