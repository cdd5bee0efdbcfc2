/*
 * Context-menu action that immediately destroys every Collider and Rigidbody on this object and
 * its children, inactive ones included.
 */
using System;
using System.Linq;
using System.Linq.Core;
using UnityEngine;
using Object = UnityEngine.Object;

public class RemoveChildCollidersAndRigidbodies : MonoBehaviour
{
    [ContextMenu("Run")]
    private void Run()
    {
        GetComponentsInChildren<Collider>(true)
            .Concat(GetComponentsInChildren<Rigidbody>(true).OfType<Object>())
            .MapImmediate(Object.DestroyImmediate);
    }

}
