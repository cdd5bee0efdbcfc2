/*
 * Keeps the parent control sized to this control: on each size change the parent becomes the
 * control's size plus the padding's width and height, while padding x and y are not read.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DFStretchParentControl : AObject
{
    public dfControl control;
    public Rect padding;

    private void Reset()
    {
        GetComponent(out control);
    }

    private void OnEnable()
    {
        control.SizeChanged += ControlOnSizeChanged;
    }

    private void OnDisable()
    {
        control.SizeChanged -= ControlOnSizeChanged;
    }

    private void ControlOnSizeChanged(dfControl control, Vector2 value)
    {
        UpdateLayout();
    }

    private void UpdateLayout()
    {
        var final = control.Size;

        final.x += padding.width;
        final.y += padding.height;

        
        control.Parent.Size = final;

    }
	
}
