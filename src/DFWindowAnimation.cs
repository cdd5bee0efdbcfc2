using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Base animation block. Enumerating it runs GetAnimation with the component's own duration. The
/// base yields nothing, so it finishes immediately.
/// </summary>
public class DFWindowAnimation : AObject, IEnumerable
{
    public DFWindow window;

    private void Reset()
    {
        GetComponent(out window);
    }

    /// <summary> 
    /// Returns animation block with given duration.
    /// Yields are considered to be a single frame.
    /// </summary>
    public virtual IEnumerable GetAnimation(float? newDuration = null)
    {
        // Empty sequence: zero frames.
        return new UnityEngine.Object[0];
    }

    /// <summary>
    /// Resets the window back to original.
    /// </summary>
    public virtual void Cleanup()
    {
        
    }

    /// <summary>
    /// Lets an animation be used directly as an IEnumerable, with newDuration left null.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
        return GetAnimation().GetEnumerator();
    }
}
