/*
 * Handles drops onto a slot, denying them when full and otherwise reparenting the dragged control
 * here.
 */
using UnityEngine;
using GameCtrl;
using Zenject;
using Runtime;

public class UIDragSlot : AObject {
  public int maxItems = 3;

    public void OnDragDrop(
        dfControl control,
        dfDragEventArgs eventArgs)
    {
        // Zero or less disables the limit; with 3, a fourth drop is denied.
        if (maxItems > 0 && control.Controls.Count >= maxItems) // limit items per slot
        {
            eventArgs.State = dfDragDropState.Denied;
            eventArgs.Use();
            return;
        }

        eventArgs.State = dfDragDropState.Dropped;
        eventArgs.Use();

        dfControl dragElement = eventArgs.Data as dfControl;
        control.AddControl(dragElement);
    }
}
