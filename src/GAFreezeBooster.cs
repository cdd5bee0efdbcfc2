/*
 * Timed action that announces a ball freeze when it starts and its end when it completes.
 */
using UnityEngine;

public class GAFreezeBooster : GameActionTimed
{
    protected override void OnStart()
    {
        base.OnStart();
        GlobalEvents.OnBallFreezeStart.Call();
    }
    protected override void OnComplete()
    {
        GlobalEvents.OnBallFreezeFinish.Call();
    }
}
