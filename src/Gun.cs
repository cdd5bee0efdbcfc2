/*
 * Holds a current and a next ball from the ball provider and fires the current one toward a tapped
 * point. Update refills the current slot once it is empty or its ball has become owned, promoting
 * the preview ball with a short animation and drawing a new preview. A shot attaches the ball's
 * mover component and sets isLaunched, which blocks further shots and swaps until the slot is
 * refilled. Global events switch the gun on and off and drive teardown, and one PMonad animation
 * runs at a time, stopped before the next starts.
 */
using System;
using System.Collections;
using System.Monads;
using UnityEngine;

public class Gun : AObject
{
	public static event Action<Gun> BallsSwapped;

	public float projectileSpeed = 1;

	public bool useTouchInput = true;
	public Transform currentBallAnchor;
	public Transform nextBallPreviewAnchor;

	public BallProvider ballProvider;
	/// <summary>
	/// Starts with an empty handler so PositionChanged can be invoked without a null check.
	/// </summary>
	public event Action PositionChanged = () => { };

	private bool isActive = true;
	private Vector3 direction = Vector3.zero;

	/// <summary>
	/// instance is the ball at currentBallAnchor; nextInstance is the preview at
	/// nextBallPreviewAnchor.
	/// </summary>
	private BallSequenceElement instance;
	private BallSequenceElement nextInstance;

	private bool isLaunched;
	private PMonad animationMonad;

	private void Awake()
	{
		GlobalEvents.OnInputPress += OnInputClick;
		GlobalEvents.OnSetBallProvider.Register(this, SetBallProvider);
		GlobalEvents.OnSetGunActive.Register(this, OnSetGunActive);
		GlobalEvents.OnLevelWasLoaded.Register(this, LevelWasLoaded);
		GlobalEvents.OnGameStarted.Register(this, () => { enabled = true; });
		GlobalEvents.OnGameFinished.Register(this, () => { enabled = false; });
		GlobalEvents.OnGamePreLost.Register(this, OnFinish);
		GlobalEvents.OnGamePreWon.Register(this, OnFinish);
	}

	private void OnFinish()
	{
		SetActive(false);
		enabled = false;
		instance.Do(a => a.Destroy());
		nextInstance.Do(a => a.Destroy());
	}

	private void Update()
	{
		// Balls the provider can no longer spawn are destroyed; a fired ball is left alone.
		if(!isLaunched)
			CheckCanSpawn(instance);

		CheckCanSpawn(nextInstance);

		if(ballProvider.IsEmpty())
		{
			return;
		}
		// An owned ball has left the gun's hands, so a new one is loaded and isLaunched cleared.
		if(instance == null || instance.isOwned)
		{
			// The preview ball is promoted; the provider is asked directly only when there is no
			// preview.
			instance = nextInstance == null ? ballProvider.GetBall() : nextInstance;

			if(animationMonad != null)
				animationMonad.Stop();

			animationMonad = new PMonad();
			animationMonad.Add(MoveBall())
						  .Execute();

			GlobalEvents.OnGunBallChange.Call(instance);

			nextInstance = ballProvider.GetBall();
			SetupBall(nextInstance, nextBallPreviewAnchor);

			isLaunched = false;
		}
	}

	void OnDestroy()
	{
		GlobalEvents.OnInputPress -= OnInputClick;
		Clear(true);
	}

	private void ShootAt(Vector3 clickPosition)
	{
		// Shooting needs the component enabled, no ball in flight and a loaded ball.
		if(!this.enabled || isLaunched || instance == null)
			return;

		// A running load or swap animation is stopped and the ball snapped to the current anchor
		// so the shot starts from there.
		if(animationMonad != null)
		{
			animationMonad.Stop();
			SetupBall(instance, currentBallAnchor);
		}

		// The aim is flattened to the XY plane and normalized, so speed alone sets the pace; e.g.
		// a click at (3,4,9) from an anchor at the origin gives (0.6,0.8,0).
		direction = clickPosition - currentBallAnchor.position;
		direction.z = 0;
		direction = direction.normalized;

		clickPosition.z = position.z;
		instance.SetCollisionsActive(true);
		// The mover type comes from the ball itself and is set up through IBallMover.
		instance.gameObject.AddComponent(instance.GetMoverType()).OfType<IBallMover>().Setup(instance,
		                                                                                     clickPosition,
		                                                                                     direction,
		                                                                                     projectileSpeed);

		// Unparenting lets the ball move independently of the gun.
		instance.transform.parent = null;
		isLaunched = true;
		GlobalEvents.OnGunShoot.Call(this);
	}

	private void LevelWasLoaded(LevelInfo levelInfo)
	{
		nextBallPreviewAnchor.gameObject.SetActive(levelInfo.showNextBallPreview);
	}

	private void OnSetGunActive(bool isActive)
	{
		enabled = isActive;
	}

	private void CheckCanSpawn(BallSequenceElement ballSequenceElement)
	{
		ballSequenceElement.IfNot(ballProvider.CanSpawn)
						   .Do(a => a.Destroy());
	}

	private void SetBallProvider(BallProvider newBallProvider)
	{
		// The same provider is ignored so current balls survive; a new one discards the old balls.
		if(newBallProvider == ballProvider)
			return;

		ballProvider = newBallProvider;
		Clear();
	}

	private void OnInputClick(Vector3 clickPosition)
	{
		if(useTouchInput && isActive)
		{
			ShootAt(Camera.main.ScreenToWorldPoint(clickPosition));
		}
	}

	private void SetupBall(BallSequenceElement ball, Transform parentTransform)
	{
		if(ball == null)
			return;

		ball.SetCollisionsActive(false);

		ball.position = parentTransform.position;
		ball.transform.parent = parentTransform;
		ball.localScale = Vector3.one;
	}

	private void Clear(bool clearProjectiles = false)
	{
		if(instance != null)
		{
			// A fired ball is destroyed only when projectiles are cleared too, as from OnDestroy;
			// an unfired one is destroyed in either case.
			if(isLaunched)
			{
				if(clearProjectiles)
					UnityEngine.Object.Destroy(instance.gameObject);
			}
			else
			{
				UnityEngine.Object.Destroy(instance.gameObject);
			}
		}

		if(nextInstance != null)
		{
			UnityEngine.Object.Destroy(nextInstance.gameObject);
		}
	}

	public void SwapBalls()
	{
		// No swap while a ball is in flight.
		if(isLaunched)
			return;

		BallSequenceElement cachedNextInstance = nextInstance;
		nextInstance = instance;
		instance = cachedNextInstance;
		GlobalEvents.OnGunBallChange.Call(instance);

		if(animationMonad != null)
			animationMonad.Stop();

		animationMonad = new PMonad();
		animationMonad.Add(SwapBallsAnimation())
					  .Execute();
	}

	public void SetActive(bool isActive)
	{
		this.isActive = isActive;
	}

	public void SetPosition(Vector3 newPosition)
	{
		transform.position = newPosition;
		PositionChanged();
	}

	private IEnumerable MoveBall()
	{
		// The timer advances before the check, so frames run for about 0.1 s with timer/0.1 below
		// 1; SetupBall then snaps the ball exactly onto the anchor.
		for(float timer = 0; (timer += Time.deltaTime) < 0.1f;)
		{
			if(instance == null)
				break;

			instance.transform.position = Vector3.Slerp(nextBallPreviewAnchor.position,
														currentBallAnchor.position,
														timer/0.1f);
			yield return null;
		}

		if(instance != null)
			SetupBall(instance, currentBallAnchor);

	}

	private IEnumerable SwapBallsAnimation()
	{
		for(float timer = 0; (timer += Time.deltaTime) < 0.1f;)
		{
			if(instance == null)
				break;

			instance.transform.position = Vector3.Slerp(nextBallPreviewAnchor.position,
														currentBallAnchor.position,
														timer/0.1f);
			// A swap without a current ball leaves no next one to move.
			if(nextInstance != null)
				nextInstance.transform.position = Vector3.Slerp(currentBallAnchor.position,
																nextBallPreviewAnchor.position,
																timer/0.1f);
			yield return null;
		}

		if(instance != null)
		{
			SetupBall(instance, currentBallAnchor);
			SetupBall(nextInstance, nextBallPreviewAnchor);

			// BallsSwapped is raised only when the animation ends with a current ball.
			if(BallsSwapped != null)
				BallsSwapped(this);
		}
	}
}
