using System;
using System.Linq;

/// <summary>
/// Defaults describe a provider that never empties, owns nothing and yields no ball; subclasses
/// override what they use.
/// </summary>
public class BallProvider : AObject {
    /// <summary>
    /// This ball provider will be used to determine if this provider is allowed to spawn.
    /// </summary>
    public BallProvider spawnDependencyProvider;
    /// <summary>
    /// The next ball provider to use when object is depleted. Leave empty for looping "Provide Balls".
    /// </summary>
    public BallProvider nextBallProvider;

    /// <summary>
    /// Are all balls owned by anyone else?
    /// </summary>
    /// <returns><c>true</c> if all balls are owned by another provider.</returns>
    public virtual bool AreAllOwned () {
        // By default no ball is treated as owned elsewhere.
        return false;
    }

    /// <summary>
    /// Returns the ball asset prefab that shall be inserted.
    /// </summary>
    public virtual BallSequenceElement GetBall () {
        // Null means this provider has no ball to insert.
        return null;
    }

    /// <summary>
    /// Checks if this provider is allowed to pop a ball (not exceeding max on scene for instance).
    /// </summary>
    public virtual bool CanSpawn (BallSequenceElement ballType) {
        // Spawning is never limited unless a subclass overrides this.
        return true;
    }

    /// <summary>
    /// Checks if this provider already has a requested ball on scene.
    /// </summary>
    public virtual bool HasOnScene (BallSequenceElement ballType) {
        // Reports every type as present by default, so checks based on this always pass.
        return true;
    }

    /// <summary>
    /// Determines if this provider just does not provide balls anymore.
    /// </summary>
    public virtual bool IsEmpty () {
        // Never depleted by default, so nextBallProvider is not reached through this.
        return false;
    }

    /// <summary>
    /// Schedules the next ball from prefab.
    /// </summary>
    /// <param name="prefab">Random pick from the requested balls of your provider.</param>
    public virtual void ScheduleNextBall (BallSequenceElement prefab) {
    }
}
