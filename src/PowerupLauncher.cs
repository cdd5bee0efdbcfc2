using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Brings the chosen powerups (OnPowerupListChange) into each game once its starting batch is in: the Powerup of each
/// chosen type the level allows is activated (powerups[type]), so special balls go to the gun and pickups are laid on
/// the field, in the level, until one is shot (it gives its booster) or they are revoked: the game's end deactivates
/// every powerup (Powerup.ForceDeactivate).
/// </summary>
public class PowerupLauncher : MonoBehaviour
{
	public Powerup[] powerups;

	PowerupInfo.PowerupType[] chosen = new PowerupInfo.PowerupType[0];
	readonly List<PowerupActivator> pickups = new List<PowerupActivator>();

	void Awake()
	{
		GlobalEvents.OnPowerupListChange.Register(this, entries => chosen = entries.Select(each => each.powerupType).ToArray());
		GlobalEvents.OnFinishStartingBatch.Register(this, Launch);
		GlobalEvents.OnGameFinished.Register(this, () => Array.ForEach(powerups, each => each.ForceDeactivate()));
		GlobalEvents.OnPowerupPickupReady.Register(this, Place);
		GlobalEvents.OnPowerupPickupRevoke.Register(this, () => pickups.Where(each => each != null).ToList().ForEach(each => Destroy(each.gameObject)));
	}

	void Launch()
	{
		var levelInfo = LevelLoader.currentLevelInfo;
		foreach (var type in chosen.Where(each => levelInfo != null && levelInfo.allowedPowerupTypes.Contains(each)))
		{
			powerups[(int)type].Activate();
		}
	}

	void Place(PowerupActivator prefab, Action onComplete)
	{
		var pickup = (PowerupActivator)Instantiate(prefab);
		pickup.transform.parent = Level.current.transform;
		pickup.SetListener(onComplete);
		pickups.RemoveAll(each => each == null);
		pickups.Add(pickup);
		GlobalEvents.OnPowerupPickupSpawn.Call(pickup);
	}
}
