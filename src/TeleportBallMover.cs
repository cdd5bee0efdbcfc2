/*
 * Teleports a ball. Each frame it pins its owner at the destination and ends early if the level's
 * collision channels report a hit. Otherwise it ends after six LateUpdates. Ending destroys an
 * owner that was not taken into a sequence and disables the mover.
 */
using DarkTonic.MasterAudio;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class TeleportBallMover : MonoBehaviour, IBallMover
{
	BallSequenceElement owner;
	Vector3 destination;
	int count = 6;

	public void Setup ( BallSequenceElement newOwner, Vector3 newDestination, Vector3 newMoveDirection, float newMoveSpeed )
	{
	  owner = newOwner;
    destination = newDestination;	
	}

	void Update ()
  {
    owner.position = destination;

    if (Level.current.collisionChannels.Hit(owner) != null)
      Destroy();
  }

  void LateUpdate ()
  {
    // count starts at 6, so the sixth LateUpdate brings it to 0 and ends the move.
    if ((count -= 1) > 0)
      return;

    Destroy();
  }

  void Destroy ()
  {
    if (!owner.isOwned)
      owner.Destroy();

    enabled = false;
  }
}
