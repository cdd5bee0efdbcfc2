/*
 * Mirrors a root control's visibility and opacity onto child sprites, in edit mode too: hiding
 * disables each sprite, and opacity sets each sprite's alpha while keeping its colour.
 */
using UnityEngine;
using System.Linq.Core;

[ExecuteInEditMode]
public class dfSpriteRendererProxy : MonoBehaviour
{
    public dfControl root;
    [SerializeField] private SpriteRenderer[] sprites;

    void Reset()
    {
        // Filled only on Reset, so children added later are not included until the next reset.
        sprites = GetComponentsInChildren<SpriteRenderer>();
    }

    void OnEnable()
    {
        root.IsVisibleChanged += RootOnIsVisibleChanged;
        root.OpacityChanged += RootOnOpacityChanged;
    }

    void OnDisable()
    {
        root.IsVisibleChanged -= RootOnIsVisibleChanged;
        root.OpacityChanged -= RootOnOpacityChanged;
    }

    private void RootOnOpacityChanged(dfControl control, float value)
    {
        sprites.MapImmediate(a =>
        {
            a.color = new Color(a.color.r, a.color.g, a.color.b, value);
        });
    }

    private void RootOnIsVisibleChanged(dfControl control, bool isVisible)
    {
        sprites.MapImmediate(a => a.enabled = isVisible);
    }

}
