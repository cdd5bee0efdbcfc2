/// <summary>
/// Registers for the finish event before requesting the starting batch, so even an immediate reply
/// completes the action; completing the action unregisters the handler.
/// </summary>
public class GASpawnFirstBatch : GameAction
{
    protected override void OnStart()
    {
        GlobalEvents.OnFinishStartingBatch.Register(this, OnStartingBatchFinish);
        GlobalEvents.OnRequestStartingBatch.Call();
    }

    protected override void OnComplete()
    {
        GlobalEvents.OnFinishStartingBatch.Unregister(OnStartingBatchFinish);
    }

    void OnStartingBatchFinish()
    {
        Complete();
    }
}
