using System.Linq;
using UnityEngine;

/// <summary>The explosive booster's ball: when it joins a chain it blows up with every element of the chain near it.</summary>
public class ExplosiveBall : Ball
{
	public float radius = 1.3f;

	protected override void OnChain()
	{
		DestroyByPowerup(ballSequence.GetElements().Where(each => each != this && Vector2.Distance(each.position, position) <= radius));
		Destroy();
	}
}
