/*
 * Destroys its game object at once when the game-finished event fires, listening only while the
 * component is enabled.
 */
using UnityEngine;
using System;

public class DestroyOnGameFinish : MonoBehaviour
{
    void OnEnable()
    {
        GlobalEvents.OnGameFinished.Register(this, OnGameFinished);
    }

    void OnDisable()
    {
        GlobalEvents.OnGameFinished.Unregister(OnGameFinished);
    }

    private void OnGameFinished()
    {
        UnityEngine.Object.DestroyImmediate(gameObject);
    }

}
