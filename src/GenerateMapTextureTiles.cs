using UnityEngine;

public class GenerateMapTextureTiles : MonoBehaviour
{
    public Texture2D mapTexture;
    public string path = "/Textures/Map Tiles";
    public string nameFormat = "Map Tile {0}";

    /// <summary>
    /// Context menu entry, run from the inspector in the editor.
    /// </summary>
    [ContextMenu("Generate")]
    void Generate()
    {
    }
	
}
