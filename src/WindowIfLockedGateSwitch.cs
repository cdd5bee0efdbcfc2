using UnityEngine;

/// <summary>
/// Indicates whether level selected was Locked Gate Level or not.
/// </summary>
public class WindowIfLockedGateSwitch : WindowConditionSwitch
{
    /// <summary>
    /// Type of the most recently prepared level; false until OnPrepareLevel first fires.
    /// </summary>
    private bool isTrue;

    private void Awake()
    {
        // Registered in Awake, so the flag tracks levels even while disabled.
        GlobalEvents.OnPrepareLevel.Register(this, OnPrepareLevel);
    }

    private void OnPrepareLevel(LevelInfo levelInfo)
    {
        // Subclasses of LockedGateLevelInfo also count.
        isTrue = levelInfo is LockedGateLevelInfo;
    }

    public override bool CheckCondition()
    {
        return isTrue;
    }
}
