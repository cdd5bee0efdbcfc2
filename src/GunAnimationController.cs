/*
 * Drives the gun's animators from game events: a win or loss sets a bool that stays set, while a
 * chain-forming hit, a correct recipe or a booster sets a bool and clears it after 0.1 seconds
 * through a PMonad delay. Reset and the context menu fill the animator list from children.
 */
using UnityEngine;

public class GunAnimationController : MonoBehaviour
{
	[SerializeField]
	private Animator[] animators;

	private void Reset()
	{
		HookComponents();
	}

	private void OnEnable()
	{
		GlobalEvents.OnGamePreWon.Register(this, OnGameWon);
		GlobalEvents.OnGamePreLost.Register(this, OnGameLost);
		GlobalEvents.OnBallChainComplete.Register(this, OnBallChainHit);
		GlobalEvents.OnCorrectRecipeComplete.Register(this, OnCorrectRecipeComplete);
		Booster.Activated += BoosterOnActivated;
	}

	private void OnDisable()
	{
		// Only the static Booster event is removed here; the GlobalEvents registrations are made
		// with this component as owner.
		Booster.Activated -= BoosterOnActivated;
	}

	private void OnCorrectRecipeComplete(Plate plate)
	{
		animators.SetBool("Hit Chain", true);
		new PMonad().AddDelay(0.1f).Add(() => animators.SetBool("Hit Chain", false)).Execute();
	}

	private void BoosterOnActivated(Booster booster)
	{
		animators.SetBool("Uses Booster", true);
		new PMonad().AddDelay(0.1f).Add(() => animators.SetBool("Uses Booster", false)).Execute();
	}

	private void OnBallChainHit(BallSequenceElement[] ballSequenceElements, BallSequenceElement ballSequenceElement, bool doFormChain)
	{
		if(doFormChain)
		{
			// Only a hit that forms a chain plays the hit animation.
			animators.SetBool("Hit Chain", true);
			new PMonad().AddDelay(0.1f).Add(() => animators.SetBool("Hit Chain", false)).Execute();
		}
	}

	private void OnGameLost()
	{
		animators.SetBool("Lost", true);
	}

	private void OnGameWon()
	{
		animators.SetBool("Won", true);
	}

	[ContextMenu("Hook Components")]
	private void HookComponents()
	{
		// Collects the animators from this object's children into the serialized array.
		this.GetComponentsInChildren(out animators, false);
	}
}
