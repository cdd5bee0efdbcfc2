/*
 * Context-menu action giving every active dfButton in the loaded scenes pressedColor as its
 * pressed background colour.
 */
using UnityEngine;
using System;
using System.Linq.Core;


public class UISetButtonSettings : MonoBehaviour
{
    public Color pressedColor = Color.grey;

    [ContextMenu("Set settings")]
    public void Set()
    {
        UnityEngine.Object.FindObjectsOfType<dfButton>().MapImmediate(a =>
        {
            a.PressedBackgroundColor = pressedColor;
        });
    }

}
