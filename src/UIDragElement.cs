using UnityEngine;
using GameCtrl;
using Runtime;

/// <summary>
/// Follows the mouse while a drag is active and returns the control to its old parent if the drop
/// does not land.
/// </summary>
public class UIDragElement : MonoBehaviour
{
  private dfControl control;
  private dfControl parent;

  private bool isDragged = false;

  void Update()
  {
    if (isDragged)
    {
      SetPosition(control, Input.mousePosition);
    }
  }

  private void SetPosition(dfControl control, Vector2 position)
  {
    position = control.GetManager().ScreenToGui(position); // transform default interface coordinates to game resolution coordinates
    control.RelativePosition = position;
  }

  public void OnDragStart(dfControl control, dfDragEventArgs eventArgs)
    {
        isDragged = true;
        parent = control.Parent;

        // Reparenting to the root container keeps the dragged control drawn above other panels
        // while it moves.
        control.GetRootContainer().AddControl(control);

        eventArgs.Data = control; // store current control as drag data
        eventArgs.State = dfDragDropState.Dragging;
        eventArgs.Use();
        this.control = control; // saves current control in class variables
    }

    public void OnDragEnd(dfControl control, dfDragEventArgs eventArgs)
    {
        if (eventArgs.State != dfDragDropState.Dropped)
        {
            // if is not dropped, returns to the parent
            parent.AddControl(control);
        }
        // After a successful drop this records the new slot as parent, so a later failed drag
        // returns it there.
        parent = control.Parent;
        isDragged = false;
    }
}
