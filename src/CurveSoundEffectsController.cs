/*
 * Plays the curve slow-down clip when a ball sequence slows down, and stops it once that sequence
 * is no longer slowed or none is tracked. Only one sequence is tracked at a time. A cooldown of
 * playbackDelay seconds blocks picking up a new one. The SoundEffectsController sound toggle mutes
 * the source.
 */
using UnityEngine;

public class CurveSoundEffectsController : MonoBehaviour
{
	public AudioSource audioSource;
	public SoundEffectsController soundEffectsController;

	public float playbackDelay = 1.0f;

	private BallSequence currentBallSequence;
	private float cooldownTimer;

	private void Awake()
	{
		SoundEffectsController.PlaySoundsChanged += PlaySoundsChanged;
	}

	private void OnDestroy()
	{
		SoundEffectsController.PlaySoundsChanged -= PlaySoundsChanged;
	}

	private void OnEnable()
	{
		BallSequence.SlowedDown += OnBallSequenceSlowDown;
	}

	private void OnDisable()
	{
		BallSequence.SlowedDown -= OnBallSequenceSlowDown;
	}

	private void Update()
	{
		if (currentBallSequence == null
			&& audioSource.isPlaying)
		{
			StopSound();
		}

		if (currentBallSequence != null
			&& !currentBallSequence.isSlowedDown)
		{
			currentBallSequence = null;

			StopSound();
		}

		cooldownTimer = (cooldownTimer - Time.deltaTime).Clamped();
	}

	private void PlaySoundsChanged(bool playSounds)
	{
		audioSource.mute = !playSounds;
	}

	private void OnBallSequenceSlowDown(BallSequence ballSequence)
	{
		if (cooldownTimer > 0 
			|| currentBallSequence != null)
		{
			return;
		}

		currentBallSequence = ballSequence;
		cooldownTimer = playbackDelay;

		// The sequence and the cooldown are recorded even when a clip is already playing, so that
		// clip keeps going instead of restarting.
		if (audioSource.isPlaying)
		{
			return;
		}

		audioSource.clip = soundEffectsController.curveSlowDown;
		audioSource.Play();
	}

	private void StopSound()
	{
		audioSource.Stop();
	}
}
