using System.IO;
using UnityEngine;

public class GenerateMapTextureTiles : MonoBehaviour
{
    public Texture2D mapTexture;
    public string path = "/Textures/Map Tiles";
    public string nameFormat = "Map Tile {0}";

    /// <summary>
    /// Context menu entry, run from the inspector in the editor: cuts mapTexture from the bottom up into
    /// square tiles as wide as it is (the last one as high as what is left) and writes them as PNG files
    /// named by nameFormat (0, 1, 2, ...) into path under the project's data folder.
    /// </summary>
    [ContextMenu("Generate")]
    void Generate()
    {
        var folder = Application.dataPath + path;
        Directory.CreateDirectory(folder);
        int size = mapTexture.width;
        for (int index = 0; index * size < mapTexture.height; index++)
        {
            int height = Mathf.Min(size, mapTexture.height - index * size);
            var tile = new Texture2D(size, height);
            tile.SetPixels(mapTexture.GetPixels(0, index * size, size, height));
            tile.Apply();
            var file = Path.Combine(folder, string.Format(nameFormat, index) + ".png");
            File.WriteAllBytes(file, tile.EncodeToPNG());
            Debug.Log("Map tile written: " + file);
        }
    }
	
}
