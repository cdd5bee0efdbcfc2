/*
 * Window event listener whose will-appear hook does nothing.
 */
using UnityEngine;

public class AdsWindowEventListener : WindowEventListener
{
    private bool shouldShow;

    public override void OnWillAppear()
    {
    }
}
