/*
 * Turns a ball hit into a booster. While enabled, the activator's sphere collider is listed with
 * the current level's projectile listeners; on collision it destroys the ball, spawns a booster
 * and activates it with the stored completion callback, removes itself and raises the
 * pickup-activate event.
 */
using System;
using UnityEngine;

public class PowerupActivator : MonoBehaviour, ICollisionListener<BallSequenceElement>
{
    public SimpleSphereCollider sphereCollider;
    public Booster boosterPrefab;

    Action onCompleteDelegate;

    void OnEnable()
    {
        // Registers with the current level on every enable (and leaves it on disable), so
        // Level.current must already exist.
        Level.current.collisionChannels.projectileListeners.AddLast(sphereCollider);
    }

    void OnDisable()
    {
        Level.current.collisionChannels.projectileListeners.Remove(sphereCollider);
    }

    public void SetListener(Action OnComplete)
    {
        onCompleteDelegate = OnComplete;
    }

    public void OnCollisionEntered(BallSequenceElement other)
    {
        other.Destroy();
        var boosterInstance = Instantiate(boosterPrefab) as Booster;
        boosterInstance.Activate(onCompleteDelegate);
        Destroy(gameObject);
        GlobalEvents.OnPowerupPickupActivate.Call();
    }
}
