/*
 * Hands a powerup to the game through global events: a Ball powerup announces its first sequence
 * element, while a Pickup powerup announces a random activator and stays active until OnComplete
 * runs.
 */
using System.Linq;
using UnityEngine;

public class Powerup : MonoBehaviour
{
    public enum EventType
    {
        None,
        Pickup,
        Ball
    }

    public EventType eventType;
    public BallSequenceElement[] element;
    public PowerupActivator[] activators;

    public bool isActive { get; private set; }

    public void Activate()
    {
        switch (eventType)
        {
            case EventType.Ball:
                GlobalEvents.OnPowerupElementReady.Call(element.First());
                break;
            case EventType.Pickup:
                isActive = true;
                GlobalEvents.OnPowerupPickupReady.Call(activators.RandomElement(), OnComplete);
                break;
        }
    }

    public void ForceDeactivate()
    {
        // Only Pickup powerups send a revoke; isActive is not cleared here.
        if (eventType == EventType.Pickup)
        {
            GlobalEvents.OnPowerupPickupRevoke.Call();
        }
    }

    public void OnComplete()
    {
        isActive = false;
    }
}
