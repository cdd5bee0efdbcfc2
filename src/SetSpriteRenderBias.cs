/*
 * Context-menu action raising sortingOrder by biasDelta on every active SpriteRenderer here and
 * below.
 */
using System.Linq.Core;
using UnityEngine;

public class SetSpriteRenderBias : MonoBehaviour
{
    public int biasDelta = 2;

    [ContextMenu("Add bias delta")]
    void AddBiasDelta()
    {
        GetComponentsInChildren<SpriteRenderer>()
            .MapImmediate(a => a.sortingOrder += biasDelta);
    }

}
