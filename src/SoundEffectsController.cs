/*
 * Plays one-shot sound effects in response to gameplay and UI signals. Awake stores the component
 * in the static instance. It then registers handlers on GlobalEvents through Register(this, ...)
 * and subscribes with += to four static C# events on FeedbackEffectController, Booster, Window and
 * Gun, which OnDestroy removes again. Each handler chooses a clip and sends it through Play, which
 * skips null clips and plays at volume 0 while sounds are off. The on/off flag is saved in
 * PlayerPrefs and restored in Start, so handlers that fire before Start see the default of true.
 */
using UnityEngine;

public class SoundEffectsController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so if several of these components exist, the last one to wake replaces the
	/// others.
	/// </summary>
	public static SoundEffectsController instance;

	private bool _playSounds = true;

	public AudioClip[] gunShoot;
	public AudioClip ballSwap;
    public AudioClip ballInsert;
    public AudioClip ballChain;
    public AudioClip ballReconnect;

	[Header("Curve")]
	public AudioClip curveSlowDown;
    
    [Header("Recipe mode")]
    public AudioClip recipeComplete;
    public AudioClip recipeFailed;

    [Header("Boosters")]
    public AudioClip freezeBooster;
    public AudioClip laserBooster;
    public AudioClip electricFinger;
    public AudioClip rollbackBooster;
    public AudioClip explosiveBallBooster;

    [Header("Powerups")]
    public AudioClip pointPowerupSpawn;
    public AudioClip pointPowerupPickup;

    [Header("Feedback")]
	public AudioClip[] feedback;
	private int feedbackIndex;

    [Header("UI")]
    public AudioClip errorShow;
    public AudioClip winScreenShow;
    public AudioClip loseScreenShow;
    public AudioClip purchaseKeyShow;
    public AudioClip purchaseSuccess;
    public AudioClip buttonClick;

	/// <summary>
	/// Starts as an empty delegate so the setter can invoke it with no listeners.
	/// </summary>
	public static System.Action<bool> PlaySoundsChanged = delegate { };

	public bool playSounds
	{
		get { return _playSounds; }
		set {
			// Compares against the current value, so assigning the same value neither notifies
			// listeners nor writes PlayerPrefs.
			if(playSounds != value)
			{
				_playSounds = value;
				PlaySoundsChanged(value);

				PlayerPrefs.SetInt("Sound Enabled", value ? 1 : 0);
			}
		}
	}

	[SerializeField] private float soundVolume = 1;
	[SerializeField] private float musicVolume = 1;

	void Awake()
	{
		instance = this;

		GlobalEvents.OnBallChainComplete.Register(this, OnBallChainComplete);
		GlobalEvents.OnBallInsert.Register(this, OnBallInsert);
		GlobalEvents.OnSequenceElementDestroy.Register(this, OnSequenceElementDestroy);
		GlobalEvents.OnReconnectedBallChainComplete.Register(this, OnReconnectedBallChainComplete);
		GlobalEvents.OnPowerupPickupSpawn.Register(this, OnPowerupPickupSpawn);
		GlobalEvents.OnPowerupPickupActivate.Register(this, OnPowerupPickupActivate);
		GlobalEvents.OnGameLost.Register(this, OnGameLost);

		FeedbackEffectController.FeedbackDisplayed += FeedbackEffectControllerOnFeedbackDisplayed;
        Booster.Activated += OnActivate;
        Window.WillAppear += OnWindowWillAppear;
		Gun.BallsSwapped += OnBallsSwapped;
	}

	void Start()
	{
		// The default of 1 turns sound on when nothing is stored. A stored 1 matches the initial
		// true, so the setter does nothing; a stored 0 fires PlaySoundsChanged(false) and saves
		// the value.
		playSounds = PlayerPrefs.GetInt ("Sound Enabled", 1) == 1;
	}

	void OnDestroy()
	{
		FeedbackEffectController.FeedbackDisplayed -= FeedbackEffectControllerOnFeedbackDisplayed;
		Booster.Activated -= OnActivate;
        Window.WillAppear -= OnWindowWillAppear;
		Gun.BallsSwapped -= OnBallsSwapped;
	}

	void FeedbackEffectControllerOnFeedbackDisplayed ()
	{
		// Advances the index before indexing and wraps it with modulo. With 3 clips the order is
		// 1, 2, 0, 1, so the first call plays feedback[1]. An empty array makes the modulo throw.
		Play (feedback [feedbackIndex = (feedbackIndex + 1) % feedback.Length]);
	}

	void OnGameLost()
	{
		Play (loseScreenShow);
	}

	void OnBallsSwapped(Gun gun)
	{
		Play (ballSwap);
	}

	void OnPowerupPickupActivate ()
	{
		Play (pointPowerupPickup);
	}

	void OnPowerupPickupSpawn (PowerupActivator powerupActivator)
	{
		Play (pointPowerupSpawn);
	}

	void OnReconnectedBallChainComplete (BallSequenceElement[] balls, BallSequenceElement pivot, bool doFormChain)
	{
		if (doFormChain) {
			Play (ballReconnect);
		}
	}

	void OnActivate (Booster booster)
	{
		// Only Rollback and Freeze have a clip here; every other booster type plays nothing.
		switch (booster.boosterType) {
		case BoosterType.Rollback: 
			Play (rollbackBooster);
			break;
		case BoosterType.Freeze: 
			Play(freezeBooster);
			break;
		}
	}

	void OnSequenceElementDestroy(BallSequenceElement ballSequenceElement)
	{
		// The as-cast gives null for any element that is not a Plate, so those destructions are
		// silent.
		Plate plate = ballSequenceElement as Plate;

		if(plate != null)
		{
			Play (plate.isComplete ? recipeComplete : recipeFailed);
		}
	}

	void OnWindowWillAppear (Window window)
	{
		// Stays null for window types not listed below, and Play then returns without doing
		// anything.
		AudioClip clip = null;
        switch(window.windowType){
		case WindowType.Key: clip = purchaseKeyShow; break;
		case WindowType.TransactionSuccessful: clip = purchaseSuccess; break;
		case WindowType.Lives:
		case WindowType.Coins:
		case WindowType.Boosters: clip = errorShow; break;
        }

		Play (clip);
	}

	void OnBallInsert (BallSequenceElement ball)
	{
		Play (ballInsert);
	}

	void OnBallChainComplete (BallSequenceElement[] balls, BallSequenceElement pivot, bool doFormChain)
	{
		if (doFormChain) {
			Play (ballChain);
		}
	}

	public void Play(AudioClip clip)
	{
		if (clip == null) {
			return;
		}

		// timeScale is forced to 1 only for the PlayClipAtPoint call and then restored. The sound
		// is started at normal scale even while the game is paused or slowed.
		var timeScale = Time.timeScale;
		Time.timeScale = 1;
		// When sounds are off, the clip is still spawned but at volume 0, at the world origin.
		AudioSource.PlayClipAtPoint (clip, Vector3.zero, _playSounds ? 1 : 0);
		Time.timeScale = timeScale;
	}
}
