using UnityEngine;

/// <summary>
/// The ball prefabs a random provider picks from for a level's curve or gun.
/// </summary>
public class RandomBallGeneratorInfo : ScriptableObject {
	public BallSequenceElement[] balls;
}
