/*
 * Represents one loaded level instance. On Awake it becomes the static current level, collects its
 * child ball sequences and creates the collision channels that its colliders register into. Each
 * provider resolves to its override if set, else to the default the loader assigns. Start
 * broadcasts the gun provider and remembers it, so a reset request restores it.
 */
using System.Monads;
using UnityEngine;

public class Level : MonoBehaviour {
	public LevelCollisionChannels collisionChannels;

	[HideInInspector]
	public BallProvider defaultBallSequenceProvider;
	[HideInInspector]
	public BallProvider defaultGunProvider;

	public BallProvider overrideBallSequenceProvider;
	public BallProvider overrideGunProvider;


	public BallProvider ballSequenceProvider {
		get {return overrideBallSequenceProvider != null ? overrideBallSequenceProvider : defaultBallSequenceProvider;}
	}

	public BallProvider gunProvider {
		get {return overrideGunProvider != null ? overrideGunProvider : defaultGunProvider;}
	}

	public BallSequence[] sequences {get; private set;}

	public static Level current {get; private set;}

	BallProvider defaultProvider;

	public Gun gun;

	public LevelInfo levelInfo;

	void Awake() {
		current = this;

		sequences = GetComponentsInChildren<BallSequence>();

		collisionChannels = new LevelCollisionChannels();

		GlobalEvents.OnResetBallProvider.Register(this, OnResetBallProvider);
	}

	void Start() {
		// Start runs after LevelLoader assigns the default providers, because Instantiate runs
		// Awake at once but Start runs later.
		defaultProvider = gunProvider;
		GlobalEvents.OnSetBallProvider.Call(gunProvider) ;

	}

	void OnResetBallProvider() {
		GlobalEvents.OnSetBallProvider.Call(defaultProvider);
	}
}
