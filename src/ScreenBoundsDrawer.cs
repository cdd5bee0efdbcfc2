using System.Security.Policy;
using UnityEngine;

public class ScreenBoundsDrawer : MonoBehaviour
{
    public float screenRate = 9.0f / 16.0f;
    public Vector2 offset = new Vector2(0.1f, 0.1f);

    /// <summary>
    /// Draws a viewport rectangle screenRate wide, centred. With the defaults the corners span
    /// x 0.26875 to 0.73125 and y 0.05 to 0.95. Half of each offset insets each edge.
    /// </summary>
    void OnDrawGizmos()
    {
        var cam = Camera.main;
        var bottomLeft = new Vector2(0.5f - 0.5f * screenRate, 0);
        var corners = new[]
        {
            cam.ViewportToWorldPoint(bottomLeft + new Vector2(offset.x * 0.5f, offset.y * 0.5f)),
            cam.ViewportToWorldPoint(bottomLeft + new Vector2(screenRate - offset.x * 0.5f, offset.y * 0.5f)),
            cam.ViewportToWorldPoint(bottomLeft + new Vector2(screenRate - offset.x * 0.5f, 1f - offset.y * 0.5f)),
            cam.ViewportToWorldPoint(bottomLeft + new Vector2(offset.x * 0.5f, 1f - offset.y * 0.5f))
        };
        Gizmos.DrawLine(corners[0], corners[1]);
        Gizmos.DrawLine(corners[1], corners[2]);
        Gizmos.DrawLine(corners[2], corners[3]);
        Gizmos.DrawLine(corners[0], corners[3]);
    }
}
