/*
 * Hides and disables the referenced control every time this component is enabled.
 */
using UnityEngine;

public class UIDebugOnly : AObject
{
    [SerializeField]
    private dfControl control;

    private void Reset()
    {
        this.GetComponent(out control);
    }

    private void OnEnable()
    {
        control.IsVisible = false;
        control.IsEnabled = false;
    }
}
