/*
 * Spins this transform about its local z axis at angularSpeed degrees per unscaled second, pausing
 * while the linked control is hidden.
 */
using UnityEngine;
using System.Monads;

public class Rotator : MonoBehaviour
{
    public dfControl control;
    public float angularSpeed = 1.0f;

    public void OnIsVisibleChanged(dfControl control, bool isVisible)
    {
        // Disabling the component stops Update, and so the spin.
        enabled = isVisible;
    }

    void Start()
    {
        control.Do(a => a.IsVisibleChanged += OnIsVisibleChanged);
    }

    void OnDestroy()
    {
        control.Do(a => a.IsVisibleChanged -= OnIsVisibleChanged);
    }

    void Update()
    {
        transform.localRotation *= Quaternion.AngleAxis(angularSpeed * Time.unscaledDeltaTime, Vector3.forward);
    }

}
