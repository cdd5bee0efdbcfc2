/*
 * A static event hub for the game: each signal (level flow, ball sequence, input, spawning,
 * boosters, powerups, statistics, gun ball) is a public static field, so publishers and listeners
 * only need to reference this class, not each other. All fields but one are AutoReleaseEvent
 * instances whose type arguments fix the payload a handler receives. Listeners such as
 * SoundEffectsController subscribe with Register(this, handler), passing themselves along as the
 * subscribing object. Because the fields are static, their subscribers are shared by every scene
 * and object in the program.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Monads;

/// <summary>
/// Holds only static fields, so it is never instantiated. The fields are created once, when the
/// class is first used.
/// </summary>
public class GlobalEvents {

	#region Level

	/// <summary>
	/// LevelInfo-typed pair; both handlers receive the level description as their only argument.
	/// </summary>
	public static AutoReleaseEvent<LevelInfo> OnPrepareLevel = new AutoReleaseEvent<LevelInfo>();
	public static AutoReleaseEvent<LevelInfo> OnLevelWasLoaded = new AutoReleaseEvent<LevelInfo>();

	/// <summary>
	/// Parameterless events like this one carry no payload, so handlers take no arguments.
	/// </summary>
	public static AutoReleaseEvent OnRequestLevelLoad = new AutoReleaseEvent();
	public static AutoReleaseEvent OnRequestLevelUnload = new AutoReleaseEvent();
	public static AutoReleaseEvent OnGameStarted = new AutoReleaseEvent();
	public static AutoReleaseEvent OnGameRestart = new AutoReleaseEvent();
	public static AutoReleaseEvent OnGamePreLost = new AutoReleaseEvent();
	public static AutoReleaseEvent OnGamePreWon = new AutoReleaseEvent();
	public static AutoReleaseEvent OnGameWon = new AutoReleaseEvent();
	public static AutoReleaseEvent OnGameLost = new AutoReleaseEvent();
	public static AutoReleaseEvent OnGameFinished = new AutoReleaseEvent();
	/// <summary>
	/// The coin, score and star events pass a single int amount to their handlers.
	/// </summary>
	public static AutoReleaseEvent<int> OnPurchaseCoins = new AutoReleaseEvent<int>();
	public static AutoReleaseEvent<int> OnSpendCoins = new AutoReleaseEvent<int>();
	public static AutoReleaseEvent<int> OnScoreReport = new AutoReleaseEvent<int>();
	public static AutoReleaseEvent<int> OnStarsReport = new AutoReleaseEvent<int>();
	public static AutoReleaseEvent OnRequestStartingBatch = new AutoReleaseEvent();
	public static AutoReleaseEvent OnFinishStartingBatch = new AutoReleaseEvent();
	/// <summary>
	/// The bool argument tells handlers whether ball spawning should be on or off.
	/// </summary>
	public static AutoReleaseEvent<bool> OnSetBallSpawnActive = new AutoReleaseEvent<bool> ();

	#endregion

	#region BallSequence

	public static AutoReleaseEvent<BallSequenceElement> OnBallInsert = new AutoReleaseEvent<BallSequenceElement>();
	/// <summary>
	/// The arguments are the balls array, a pivot element and a flag; SoundEffectsController plays
	/// its chain sound only when the flag is true.
	/// </summary>
	public static AutoReleaseEvent<BallSequenceElement[], BallSequenceElement, bool> OnBallChainComplete = new AutoReleaseEvent<BallSequenceElement[], BallSequenceElement, bool>();
	/// <summary>
	/// Same signature as OnBallChainComplete; SoundEffectsController plays a separate reconnect
	/// sound for it, again only when the flag is true.
	/// </summary>
	public static AutoReleaseEvent<BallSequenceElement[], BallSequenceElement, bool> OnReconnectedBallChainComplete = new AutoReleaseEvent<BallSequenceElement[], BallSequenceElement, bool>();
	public static AutoReleaseEvent<Plate> OnCorrectRecipeComplete = new AutoReleaseEvent<Plate>();
	public static AutoReleaseEvent<Plate> OnIncorrectRecipeComplete = new AutoReleaseEvent<Plate>();
	/// <summary>
	/// The payload is a pair of ints built from the System.Monads Tuple type, not System.Tuple.
	/// </summary>
	public static AutoReleaseEvent<System.Monads.Tuple<int, int>> OnRecipeCountChange = new AutoReleaseEvent<System.Monads.Tuple<int, int>>();
	public static AutoReleaseEvent<Plate> OnCompletePlateReachEnd = new AutoReleaseEvent<Plate>();
	public static AutoReleaseEvent<Plate> OnIncompletePlateReachEnd = new AutoReleaseEvent<Plate>();
	/// <summary>
	/// Can carry any sequence element. SoundEffectsController checks whether it is a Plate and
	/// picks the recipe sound from Plate.isComplete.
	/// </summary>
	public static AutoReleaseEvent<BallSequenceElement> OnSequenceElementDestroy = new AutoReleaseEvent<BallSequenceElement>();
	/// <summary>
	/// Delivers a whole group of destroyed elements in one call, instead of one
	/// OnSequenceElementDestroy call per element.
	/// </summary>
	public static AutoReleaseEvent<IEnumerable<BallSequenceElement>> OnSequenceElementsDestroyedByPowerup = new AutoReleaseEvent<IEnumerable<BallSequenceElement>>();
	public static AutoReleaseEvent<BallSequenceElement> OnUnownedSequenceElementDestroy = new AutoReleaseEvent<BallSequenceElement>();
	public static AutoReleaseEvent<BallSequenceElement> OnElementReachEnd = new AutoReleaseEvent<BallSequenceElement>();

	#endregion

	#region Input

	public static AutoReleaseEvent<Vector3> OnInputRelease = new AutoReleaseEvent<Vector3>();
	/// <summary>
	/// Unlike its neighbours, this is a plain Action. The empty delegate lets it be invoked with no
	/// subscribers without a null check. Handlers added with += stay attached until they are
	/// removed with -=.
	/// </summary>
	public static Action<Vector3> OnInputPress = delegate { };
	public static AutoReleaseEvent<Vector3> OnInputDrag = new AutoReleaseEvent<Vector3>();

	#endregion

	#region BallSpawn

	public static AutoReleaseEvent<BallSequence> OnSequenceEmpty = new AutoReleaseEvent<BallSequence>();
	public static AutoReleaseEvent OnAllSequencesEmpty = new AutoReleaseEvent();
	public static AutoReleaseEvent OnTimerFinish = new AutoReleaseEvent();
	public static AutoReleaseEvent<Gun> OnGunShoot = new AutoReleaseEvent<Gun>();
	public static AutoReleaseEvent OnReset = new AutoReleaseEvent();
	public static AutoReleaseEvent<Vector3> OnPortalEnter = new AutoReleaseEvent<Vector3>();
	public static AutoReleaseEvent<BallSequenceElement> OnSequenceElementSpawn = new AutoReleaseEvent<BallSequenceElement>();
	public static AutoReleaseEvent<BallProvider> OnSetBallProvider = new AutoReleaseEvent<BallProvider> ();
	public static AutoReleaseEvent OnResetBallProvider = new AutoReleaseEvent ();

	#endregion

	#region Boosters

	public static AutoReleaseEvent OnBallFreezeStart = new AutoReleaseEvent();
	public static AutoReleaseEvent OnBallFreezeFinish = new AutoReleaseEvent();

	/// <summary>
	/// Carries two Vector3 values to each handler.
	/// </summary>
	public static AutoReleaseEvent<Vector3, Vector3> OnLaserFire = new AutoReleaseEvent<Vector3, Vector3>();

	#endregion

	#region Powerup

	public static AutoReleaseEvent<IEnumerable<PowerupInfo.PowerupEntry> > OnPowerupListChange = new AutoReleaseEvent<IEnumerable<PowerupInfo.PowerupEntry>> ();
	public static AutoReleaseEvent<BallSequenceElement> OnPowerupElementReady = new AutoReleaseEvent<BallSequenceElement>();
	/// <summary>
	/// Passes an Action together with the activator, so a handler can receive a callback to run.
	/// </summary>
	public static AutoReleaseEvent<PowerupActivator, Action> OnPowerupPickupReady = new AutoReleaseEvent<PowerupActivator, Action>();
	public static AutoReleaseEvent<PowerupActivator> OnPowerupPickupSpawn = new AutoReleaseEvent<PowerupActivator> ();
	public static AutoReleaseEvent OnPowerupPickupRevoke = new AutoReleaseEvent ();
	public static AutoReleaseEvent<bool> OnSetGunActive = new AutoReleaseEvent<bool> ();

	#endregion

	#region ScoreStatistics

	/// <summary>
	/// Kept in this region, but SoundEffectsController treats it as a powerup event and plays the
	/// pickup sound when it fires.
	/// </summary>
	public static AutoReleaseEvent OnPowerupPickupActivate = new AutoReleaseEvent ();
	public static AutoReleaseEvent OnStatisticsEnable = new AutoReleaseEvent();
	public static AutoReleaseEvent OnStatisticsDisable = new AutoReleaseEvent();

	#endregion

	#region GunBall

	/// <summary>
	/// Handlers receive the element that the gun now holds.
	/// </summary>
	public static AutoReleaseEvent<BallSequenceElement> OnGunBallChange = new AutoReleaseEvent<BallSequenceElement>();
	
	#endregion
}
