/*
 * Crossfades background music as UI windows appear. Each Window.DidAppear picks a MusicMap by
 * window type, and for the game window by level kind. It then fades the current volume to zero,
 * swaps the clip and loop flag, and fades back to full. The fades run in one PMonad sequence,
 * which is stopped before a new one starts so two fades never write the volume together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using ZergRush;

using System.Monads;

public class BackgroundMusicController : MonoBehaviour
{
	/// <summary>
	/// Links a window type to a clip. isDefault and isRecipe only matter for the game window, and
	/// forPopup lets a popup change the music.
	/// </summary>
	[Serializable]
	public class MusicMap
	{
		public WindowType windowType;
		public AudioClip audioClip;
		public bool isDefault;
		public bool isRecipe;
		public bool shouldLoop;
		public bool forPopup;
	}

	public AudioSource audioSource;

	public float fadeDuration = 0.5f;

	public MusicMap[] musicMaps;

	private MusicMap currentMusicMap;

	private PMonad pMonad;

	/// <summary>
	/// The sound toggle is tracked for the object's whole life, while window events are handled
	/// only while it is enabled.
	/// </summary>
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
		Window.DidAppear += WindowDidAppear;
	}

	private void OnDisable()
	{
		Window.DidAppear -= WindowDidAppear;
	}

	private void PlaySoundsChanged(bool playSounds)
	{
		audioSource.mute = !playSounds;
	}

	private void WindowDidAppear(Window window)
	{
		var fittingMusicMaps = musicMaps.Where(where => where.windowType == window.windowType);
		MusicMap map = null;
		if (window.windowType != WindowType.Game)
		{
			map = fittingMusicMaps.FirstOrDefault();
		}
		else if (LevelLoader.currentLevelInfo is DefaultLevelInfo)
		{
			map = fittingMusicMaps.FirstOrDefault(where => where.isDefault);
		}
		else
		{
			map = fittingMusicMaps.FirstOrDefault(where => where.isRecipe);
		}

		if (window.isPopup && map == null)
		{
			return;
		}

		if (map != null)
		{
			// && binds before ||, so this skips when the same clip already plays, or when a
			// popup's map is not marked forPopup.
			if (currentMusicMap != null && currentMusicMap.audioClip == map.audioClip || !map.forPopup && window.isPopup)
			{
				return;
			}

			if (pMonad != null)
			{
				pMonad.Stop();
			}

			currentMusicMap = map;

			pMonad = new PMonad()
				.Add(Interpolate(volume => audioSource.volume = volume, audioSource.volume, 0, fadeDuration))
				.Add(SetupAudioSource)
				.Add(Interpolate(volume => audioSource.volume = volume, 0, 1, fadeDuration));

			pMonad.Execute();
		}
		else
		{
			if (pMonad != null)
			{
				pMonad.Stop();
			}

			pMonad = new PMonad()
				.Add(Interpolate(volume => audioSource.volume = volume, audioSource.volume, 0, fadeDuration));

			pMonad.Execute();

			currentMusicMap = null;
		}
	}

	/// <summary>
	/// Runs between the two fades and returns when no map is selected.
	/// </summary>
	private void SetupAudioSource()
	{
		if (currentMusicMap == null)
		{
			return;
		}

		audioSource.clip = currentMusicMap.audioClip;
		audioSource.loop = currentMusicMap.shouldLoop;
		audioSource.Play();
	}

	/// <summary>
	/// Uses unscaled time so fades run while timeScale is 0. Going from 1 to 0 over 0.5 s gives 0.5
	/// at timer 0.25, and the final setter(to) lands exactly on the target.
	/// </summary>
	private IEnumerable Interpolate(Action<float> setter, float from, float to, float duration)
	{
		var timer = 0f;
		while (timer < duration)
		{
			setter(Mathf.Lerp(from, to, timer / duration));
			timer += Time.unscaledDeltaTime;
			yield return null;
		}

		setter(to);
	}
}
