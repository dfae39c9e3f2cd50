/*
 * Starts and stops a set of particle systems together, with isPlaying recording the last call.
 * Start stops them so that they begin idle regardless of their own play-on-awake setting.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponEffectManager : MonoBehaviour
{
    public bool isPlaying { get; set; }

    [SerializeField]
    private List<ParticleSystem> effects;

    void Start()
    {
        StopEffect();
    }

    public void PlayEffect()
    {
        isPlaying = true;
        foreach (var effect in effects)
        {
            effect.Play();
        }
    }

    public void StopEffect()
    {
        isPlaying = false;
        foreach (var effect in effects)
        {
            effect.Stop();
        }
    }
}
