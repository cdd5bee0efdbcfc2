/// <summary>
/// Base hit behaviour whose OnHit, given the hitting and hit elements, does nothing.
/// </summary>
public class BallHitBehaviour : AObject
{
    
    public virtual void OnHit(BallSequenceElement self, BallSequenceElement other)
    {
    }
}
