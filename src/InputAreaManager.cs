/*
 * Turns UI click events into game input. A press is tested against the registered world-space
 * areas, and the first area hit gets the callback. If no area is hit, the press goes to the global
 * press event. Release and drag always go straight to the global events. Awake publishes the
 * instance through a static property so other components can register areas.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class InputAreaManager : MonoBehaviour
{
	private List<AreaListener> inputAreas = new List<AreaListener>();
	
  public static InputAreaManager instance{ get; private set; }

  void Awake ()
  {
    instance = this;
  }

  void OnEnable ()
	{
    UISendClickEvent.Pressed  += OnPress;
    UISendClickEvent.Released += OnRelease;
    UISendClickEvent.Dragged += OnDrag;
  }

  void OnDisable ()
	{
    UISendClickEvent.Pressed  -= OnPress;
    UISendClickEvent.Released -= OnRelease;
    UISendClickEvent.Dragged -= OnDrag;
  }

  void OnPress ( Vector2 screenPosition )
	{
		var inputPosition = Camera.main.ScreenToWorldPoint(screenPosition);
		
		foreach ( var each in inputAreas )
		{
			// The ray starts at the pointer's world point and runs along +Z, so it hits an area
			// box lying ahead of that point at any depth.
			if ( each.bounds.IntersectRay( new Ray( inputPosition, Vector3.forward ) )  )
			{
				each.callback( each.bounds );
				// Returning here means a press handled by an area never reaches the global press
				// event.
				return;
			}
		}


    GlobalEvents.OnInputPress( screenPosition );
  }

  void OnRelease ( Vector2 screenPosition )
	{
    GlobalEvents.OnInputRelease.Call( screenPosition );
  }

  void OnDrag ( Vector2 screenPosition )
	{
    GlobalEvents.OnInputDrag.Call( screenPosition );
  }

  public void RegisterArea( Bounds bounds, Action<Bounds> onClick )
  {
    // Inserting at the front lets the newest registration win when areas overlap.
    inputAreas.Insert( 0, new AreaListener()
    {
      bounds = bounds,
      callback = onClick
    });
  }

  public void UnregisterArea( Bounds bounds )
  {
    // Every listener with equal bounds is removed, including duplicates.
    inputAreas.RemoveAll( where => where.bounds == bounds );
  }

  struct AreaListener
  {
    public Bounds bounds;
    public Action<Bounds> callback;
  }
}
