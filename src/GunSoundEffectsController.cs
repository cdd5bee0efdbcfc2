/*
 * Picks the sound for each gun shot. Normally it is a random gunShoot clip; while an ExplosiveBall
 * or Laser booster is active, it is that booster's own clip. The active booster type is tracked
 * from Booster activation events.
 */
using UnityEngine;

public class GunSoundEffectsController : MonoBehaviour
{
	public SoundEffectsController soundEffectsController;

	private BoosterType currentBoosterType;

	private void Awake()
	{
		GlobalEvents.OnGunShoot.Register(this, OnGunShoot);
		Booster.Activated += OnActivate;
		Booster.Deactivated += OnDeactivate;
	}

	private void OnDestroy()
	{
		Booster.Activated -= OnActivate;
		Booster.Deactivated -= OnDeactivate;
	}

	private void OnGunShoot(Gun gun)
	{
		var sound = soundEffectsController.gunShoot.RandomElement();

		switch (currentBoosterType)
		{
			case BoosterType.ExplosiveBall:
				sound = soundEffectsController.explosiveBallBooster;
				break;
			case BoosterType.Laser:
				sound = soundEffectsController.laserBooster;
				break;
		}

		soundEffectsController.Play(sound);
	}

	private void OnDeactivate(Booster booster)
	{
		// Any deactivation resets the type to None, whichever booster was deactivated.
		currentBoosterType = BoosterType.None;
	}

	private void OnActivate(Booster booster)
	{
		currentBoosterType = booster.boosterType;
	}
}
