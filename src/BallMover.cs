/*
 * Moves a fired ball in a straight line each frame until its sequence element becomes owned,
 * checking it against chains, obstacles and bumpers through the level's collision channels.
 * Bumpers reflect its velocity, and the ball is destroyed once it leaves the main camera's
 * viewport.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallMover : AObject, IBallMover
{
	private BallSequenceElement ownerElement;

	private Vector3 moveDirection;

	private readonly HashSet<SimpleCapsuleCollider> hitBumpers = new HashSet<SimpleCapsuleCollider>();

	public void Setup(BallSequenceElement newOwner, Vector3 newDestination, Vector3 newMoveDirection,
	                  float newMoveSpeed)
	{
		ownerElement = newOwner;
		// Speed is folded into the direction, so moveDirection is a velocity in units per second;
		// newDestination is not stored.
		moveDirection = newMoveDirection*newMoveSpeed;
	}

	void Update()
	{
		if(ownerElement.isOwned)
		{
			enabled = false;
		}
		else
		{
			transform.position += moveDirection*Time.deltaTime;
			var chainElement = Level.current.collisionChannels.HitContinuous(ownerElement);

			if(chainElement != null)
			{
				// A non-null chain element means the ball hit a chain, so obstacle and bumper
				// checks are skipped this frame.
				return;
			}

			Level.current.collisionChannels.HitObstacleContinuous(ownerElement);

			SimpleCapsuleCollider intersectingBumper = Level.current.collisionChannels.GetIntersectingBumper(ownerElement.sphereCollider);

			// hitBumpers keeps a bumper from reflecting the ball again on every frame it still
			// overlaps; e.g. velocity (0,5,0) reflected off a bumper whose up is (0,-1,0) becomes
			// (0,-5,0).
			if(intersectingBumper != null && !hitBumpers.Contains(intersectingBumper))
			{
				hitBumpers.Add(intersectingBumper);
				moveDirection = Vector3.Reflect(moveDirection, intersectingBumper.transform.up);
			}
			else
			{
				// Bumpers the ball no longer touches are forgotten, so the same bumper can bounce
				// it again later.
				hitBumpers.RemoveWhere(where => ! where.Intersects(ownerElement.sphereCollider));
				var camera = Camera.main;
				var viewportPoint = camera.WorldToViewportPoint(position);

				if(!camera.rect.Contains(viewportPoint))
				{
					// Leaving the camera's viewport rect ends the ball and reports its unowned
					// element as destroyed.
					DestroyImmediate(gameObject);
					GlobalEvents.OnUnownedSequenceElementDestroy.Call(ownerElement);
				}
			}
		}
	}
}
