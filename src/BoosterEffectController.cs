/*
 * Plays the electric-finger sound when a ball sequence element is destroyed, but only while an
 * ElectricFinger booster is active. Activation registers the destroy handler and deactivation
 * removes it. A PMonad delay chain limits the sound to once per `delay` seconds.
 */
using UnityEngine;

public class BoosterEffectController : MonoBehaviour 
{
	public SoundEffectsController soundEffectsController;
	private PMonad delayTimer;
	public float delay = 0.4f;

	private void OnEnable() 
	{
		Booster.Activated += OnActivate;
		Booster.Deactivated += OnDeactivate;
	}

	private void OnDisable()
	{
		Booster.Activated -= OnActivate;
		Booster.Deactivated -= OnDeactivate;
	}

	private void OnActivate(Booster booster)
	{
		if (booster.boosterType == BoosterType.ElectricFinger)
		{
			GlobalEvents.OnSequenceElementDestroy.Register(this, OnSequenceElementDestroy);
		}
	}

	private void OnDeactivate(Booster booster) 
	{
		if (booster.boosterType == BoosterType.ElectricFinger) 
		{
			GlobalEvents.OnSequenceElementDestroy.Unregister(OnSequenceElementDestroy);
		}
	}

	private void OnSequenceElementDestroy(BallSequenceElement ballSequenceElement) 
	{
		// While the timer set up below is still pending, further destroys play nothing. The
		// chained callback clears delayTimer once the delay has run, so with delay 0.4 a burst of
		// destroys produces a single sound.
		if (delayTimer != null) 
		{
			return;
		}
		delayTimer = new PMonad()
			.AddDelay(delay)
			.Add(
				() => {
					delayTimer = null;
				});
		delayTimer.Execute();

		soundEffectsController.Play(soundEffectsController.electricFinger);
	}
}
