/*
 * On enable, creates the gun prefab at the anchor's pose, parents it there and publishes it as
 * level.gun for other level components to use.
 */
using UnityEngine;

public class LevelGunInstantiate : MonoBehaviour
{
  public Level level;
  public Transform gunAnchor;
	public Gun gunPrefab;

  Gun gunInstance;

  void OnEnable ()
  {
    gunInstance = Instantiate( gunPrefab, gunAnchor.position, gunAnchor.rotation ) as Gun;
    gunInstance.transform.parent = gunAnchor;
    level.gun = gunInstance;
	}

  /// <summary>
  /// Reachable from the inspector's context menu. It fills level from a Level on the same
  /// GameObject.
  /// </summary>
  [ContextMenu("Setup")]
  public void Setup ()
  {
    level = GetComponent<Level>();
	}
}
