/*
 * A gun anchor view made of sprite renderers. It gives clickable bounds centred on its transform.
 * Entering rewinds its animation and stops it, and exiting plays it again.
 */
using JetBrains.Annotations;
using UnityEngine;
using System.Linq;

public class LevelGunAnchor : MonoBehaviour
{
	[SerializeField]
	SpriteRenderer[] renderers;

	[SerializeField]
	new Animation animation;

	public Vector3 boundsScale = Vector3.one;

	void Reset ()
	{
		renderers = GetComponentsInChildren<SpriteRenderer>( true );
	}

	void OnDrawGizmos ()
	{
		var bounds = GetBounds();
    Gizmos.DrawWireCube(bounds.center, bounds.size);
	}

	public Bounds GetBounds ()
	{
	  // The seed is the first renderer's bounds rather than an empty Bounds, so the union is not
	  // stretched to the origin.
	  var total = renderers.FirstOrDefault().bounds;
	  
    total = renderers.Aggregate( total, ( accumulated, each ) =>
    {
      accumulated.Encapsulate( each.bounds );
      return accumulated;
    } );
	  
    // Scales the size per axis, then re-centres it on the transform. For example, size (2,1,0)
    // with boundsScale (1.5,2,1) becomes (3,2,0).
    total.size = Vector3.Scale( total.size, boundsScale );
	  total.center = transform.position;
	  return total;
	}

	public void NotifyPlayerEnter ()
	{
		animation.Rewind();

    new PMonad()
      .Add(() => animation.Stop())
      .Execute();
	}

	public void NotifyPlayerExit ()
	{
		animation.Play();
	}
}
