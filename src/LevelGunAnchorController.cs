/*
 * Spawns an anchor view under each anchor transform and registers each view's bounds with
 * InputAreaManager. It then makes the first view current. A click on a registered area switches
 * the current anchor and moves the level's gun to it. This needs InputAreaManager.instance set
 * before OnEnable and at least one anchor. OnDisable unregisters the areas and destroys the views.
 */
using UnityEngine;
using System.Linq;

public class LevelGunAnchorController : MonoBehaviour
{
	public Level level;
	public Transform[] anchors;
	public LevelGunAnchor anchorPrefab;

  LevelGunAnchor[] instances;
	LevelGunAnchor currentAnchor;

	void OnEnable ()
	{
    var i = 0;

    // i follows the position in anchors, so instances[k] belongs to anchors[k].
    instances = new LevelGunAnchor[ anchors.Length ];
	  foreach ( var each in anchors )
	  {
	    var instance = Instantiate( anchorPrefab ) as LevelGunAnchor;
      instance.transform.position = each.position;
	    instance.transform.parent = each;
      instance.name = "View";

      instances[ i++ ] = instance;
    }

	  var inputAreaManager = InputAreaManager.instance;

    // Link
	  foreach ( var each in instances )
      inputAreaManager
        .RegisterArea( each.GetBounds(), OnBoundsClick );
	  
    // Start
    currentAnchor = instances.FirstOrDefault();
	  currentAnchor.NotifyPlayerEnter();
	}

	void OnDisable ()
	{
    // Areas are unregistered by recomputed bounds, so they are only removed if the views have not
    // moved or rescaled since registration.
    instances
      .Where( a => a != null )
      .Select( a => a.GetBounds() )
      .MapImmediate( InputAreaManager.instance.UnregisterArea );
    
	  instances
	    .Where( a => a != null )
	    .MapImmediate( a => Destroy( a.gameObject ) );
	}

  void OnBoundsClick ( Bounds bounds )
  {
    // The clicked anchor is found by bounds equality, which again assumes GetBounds still returns
    // the value it gave at registration.
    var target = instances.FirstOrDefault( @where => @where.GetBounds() == bounds );

    if ( target == null )
      return;

    if ( currentAnchor != null )
      currentAnchor.NotifyPlayerExit();
    
    currentAnchor = target;
    target.NotifyPlayerEnter();

		// Moves the gun set by LevelGunInstantiate to the chosen anchor.
		level.gun.SetPosition( target.transform.position );
  }
}
