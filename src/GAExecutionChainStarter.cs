/*
 * When the game-started event fires, activates the execution chain that Reset fills from the same
 * GameObject.
 */
using UnityEngine;

public class GAExecutionChainStarter : AObject
{
    [SerializeField]
    GameActionExecutionChain executionChain;
    
    void Reset()
    {
        GetComponent(out executionChain);
    }

    void Awake()
    {
        GlobalEvents.OnGameStarted.Register(this, OnGameStart);
    }

    void OnGameStart()
    {
        executionChain.Activate();
    }
}
