/*
 * Context-menu action writing renderQueue into the particle renderer's shared material, so every
 * object using that material is affected.
 */
using UnityEngine;

public class MaterialRenderQueueSetter : MonoBehaviour
{
    public int renderQueue;
    public ParticleSystem particleSystem;

    private void Reset()
    {
        particleSystem = GetComponent<ParticleSystem>();
    }

    [ContextMenu("Update queue")]
    public void UpdateQueue()
    {
        particleSystem.renderer.sharedMaterial.renderQueue = renderQueue;
    }
}
