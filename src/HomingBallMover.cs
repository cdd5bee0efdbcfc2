using System.Linq;
using UnityEngine;

public class HomingBallMover: AObject, IBallMover
{
  BallSequenceElement ownerElement;	
  BallSequenceElement targetElement;	
  Vector3 moveDirection;
  float moveSpeed = 1f;

  public float angularLerpSpeed = 3f;


  public void Setup ( BallSequenceElement newOwner, Vector3 newDestination, Vector3 newMoveDirection, float newMoveSpeed )
  {
    ownerElement = newOwner;

    var targetElements = FindObjectsOfType<BallSequenceElement>();
    // Prefer an owned element of the same type; otherwise fall back to any owned element, which may
    // be null when none exist.
    targetElement = targetElements.FirstOrDefault(each => each.isOwned && each.HasSameType(newOwner)) ?? targetElements.FirstOrDefault(each => each.isOwned);
    moveDirection = newMoveDirection;
    moveSpeed = newMoveSpeed;
  }

  void Update ()
  {
    // Once the ball is attached to a sequence (owned) or gone, homing stops for good.
    if (ownerElement == null || ownerElement.isOwned)
    {
      enabled = false;
      return;
    }

    var dt = Time.deltaTime;
    // Steering turns the direction toward the target by at most angularLerpSpeed units per second,
    // so the ball curves gradually instead of snapping onto the target. Without a target (none, or
    // destroyed since) the ball flies straight on.
    if (targetElement != null)
      moveDirection = Vector3.MoveTowards(moveDirection, (targetElement.position - position).normalized, angularLerpSpeed * dt);
    transform.position += moveDirection * moveSpeed * dt;
  }
}
