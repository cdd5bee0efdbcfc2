/*
 * Registers a tap area around this object with the input area manager and swaps the gun's balls
 * when it is tapped; the area is registered again whenever the gun moves.
 */
using UnityEngine;

public class GunTapListener : MonoBehaviour
{
	public Gun gun;

	public Bounds bounds;
	private Bounds worldBounds;

	private void OnEnable()
	{
		Subscribe();
		gun.PositionChanged += OnGunPositionChanged;
	}

	private void OnDisable()
	{
		Unsubscribe();
		gun.PositionChanged -= OnGunPositionChanged;
	}

	private void Subscribe()
	{
		// extents is passed as the size argument, matching the box drawn in OnDrawGizmos, and the
		// center is offset by this object's position.
		worldBounds = new Bounds(bounds.center, bounds.extents);
		worldBounds.center += transform.position;

		InputAreaManager.instance.RegisterArea(worldBounds, OnClick);
	}

	private void Unsubscribe()
	{
		// The stored worldBounds identifies the area, so it must be removed before being rebuilt.
		InputAreaManager.instance.UnregisterArea(worldBounds);
	}

	private void OnGunPositionChanged()
	{
		Unsubscribe();
		Subscribe();
	}

	private void OnClick(Bounds bounds)
	{
		gun.SwapBalls();
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube(bounds.center, bounds.extents);
	}
}
