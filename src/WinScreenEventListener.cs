/*
 * Fades in the earned stars one after another on the win screen. The stars report sets which of
 * the three stars are visible and zeroes their opacity. Once the window has appeared, a coroutine
 * fades each star to full over fadeDuration in unscaled time, in order. The coroutine is stopped
 * when the window disappears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ListExtensions = System.Linq.Core.ListExtensions;

/// <summary>
/// Animates star appearance on win screen.
/// </summary>
public class WinScreenEventListener : WindowEventListener
{
    public float fadeDuration = 0.5f;
    public PlayerData playerData;

    public dfControl starOne;
    public dfControl starTwo;
    public dfControl starThree;

    private IEnumerator starCoroutine;

    private void Awake()
    {
        GlobalEvents.OnStarsReport.Register(this, OnStarsReport);
    }

    private void OnStarsReport(int stars)
    {
        starOne.IsVisible = stars > 0;
        starTwo.IsVisible = stars > 1;
        starThree.IsVisible = stars > 2;

        starOne.Opacity = 0.0f;
        starTwo.Opacity = 0.0f;
        starThree.Opacity = 0.0f;
    }

    public override void OnDidAppear()
    {
        StartCoroutine(starCoroutine = StarsEffect());
    }

    public override void OnDidDisappear()
    {
        StopCoroutine(starCoroutine);
    }

    private IEnumerator StarsEffect()
    {
        float timer = 0f;

        // Time is added before the test: with fadeDuration 0.5 and 0.2 s frames, opacity goes 0.4,
        // then 0.8, then the loop exits at 0.6 and opacity is set to 1.
        while ((timer += Time.unscaledDeltaTime) <= fadeDuration)
        {
            starOne.Opacity = timer / fadeDuration;
            yield return null;
        }
        starOne.Opacity = 1.0f;

        timer = 0f;
        while ((timer += Time.unscaledDeltaTime) <= fadeDuration)
        {
            starTwo.Opacity = timer / fadeDuration;
            yield return null;
        }
        starTwo.Opacity = 1.0f;

        timer = 0f;
        while ((timer += Time.unscaledDeltaTime) <= fadeDuration)
        {
            starThree.Opacity = timer / fadeDuration;
            yield return null;
        }
        starThree.Opacity = 1.0f;
    }
}
