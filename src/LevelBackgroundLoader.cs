/*
 * Spawns the level's background prefab when the level starts and destroys it when this loader is
 * destroyed.
 */
using UnityEngine;

public class LevelBackgroundLoader : MonoBehaviour
{
  public Level level;
	
  GameObject backgroundInstance;	

	void Reset ()
	{
	  level = GetComponent<Level>();
	}

  void Start ()
  {
		backgroundInstance = Instantiate( level.levelInfo.backgroundPrefab ) as GameObject;
    // Places the background ten units along +Z, away from the z = 0 plane.
    backgroundInstance.transform.position = Vector3.forward * 10;
	}

  void OnDestroy ()
	{
	  Destroy( backgroundInstance );
	}
}
