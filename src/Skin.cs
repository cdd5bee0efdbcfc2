/*
 * Supplies skin prefabs and ball sprites from the most recently awakened Skin still alive. Each
 * instance adds itself to a static list on Awake and removes itself on destroy, and the static
 * getters read the last entry. Awake maps each entry of balls to the SpriteType with the same
 * index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Monads;

public class Skin : MonoBehaviour
{
    public Sprite defaultSprite;

    public Sprite[] balls;

    public Sprite background;

    public GameObject inPortalPrefab;

    public GameObject outPortalPrefab;

    public GameObject startPrefab;

    public GameObject endPrefab;

    public SpriteRenderer[] powerupBalls;

    private Dictionary<SpriteType, Sprite> skinData;

    /// <summary>
    /// If several skins are alive, the last one added wins; when it is destroyed, the previous one
    /// takes over.
    /// </summary>
    static List<Skin> instances = new List<Skin>();

    static Skin self
    {
        get
        {
            return instances.LastOrDefault();
        }
    }

    private void Awake()
    {
        instances.Add(this);
        skinData = new Dictionary<SpriteType, Sprite>();

        var index = 0;
        foreach (var sprite in balls) {
            // balls[0] maps to (SpriteType)0, balls[1] to (SpriteType)1, and so on, so the array
            // order must match the enum order.
            skinData.Add((SpriteType)index, sprite);
            ++index;
        }
    }

    void OnDestroy()
    {
        instances.Remove(this);
    }

    public static GameObject GetInPortal()
    {
        return Instantiate(self.inPortalPrefab);
    }

    public static GameObject GetOutPortal()
    {
        return Instantiate(self.outPortalPrefab);
    }

    public static GameObject GetStart()
    {
        return Instantiate(self.startPrefab);
    }

    public static GameObject GetEnd()
    {
        return Instantiate(self.endPrefab);
    }

    static GameObject Instantiate(GameObject prefab)
    {
        // A null prefab returns null instead of calling Instantiate.
        return prefab.With(_ => MonoBehaviour.Instantiate(prefab)).OfType<GameObject>();
    }

}
