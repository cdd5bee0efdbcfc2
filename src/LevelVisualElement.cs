/*
 * A level component that holds a BallSequence, set through Setup or serialized in the inspector.
 */
using UnityEngine;

public class LevelVisualElement : AObject
{
	[SerializeField]
	protected BallSequence ballSequence;

  public void Setup (BallSequence ballSequence)
  {
    this.ballSequence = ballSequence;
  }

}
