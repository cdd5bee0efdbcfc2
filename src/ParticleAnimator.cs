/*
 * Advances the particle system, with its children, each frame by unscaled time times timeScale,
 * independent of the game's time scale.
 */
using UnityEngine;
using Stopwatch = System.Diagnostics.Stopwatch;

public class ParticleAnimator : MonoBehaviour
{
    [SerializeField] private ParticleSystem particle;
    public float timeScale = 1f;

    void Reset()
    {
        particle = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        particle.Simulate(timeScale * Time.unscaledDeltaTime, true, false);
    }
}
