using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// class that responsible for playing different sound for fight music
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ChangeBackgroundSound : MonoBehaviour
{
	/// <summary>
    /// min value of current audio clip play duration
    /// </summary>
    [SerializeField]  private float minChangeTime;

    /// <summary>
    /// max value of current audio clip play duration
    /// </summary>
    [SerializeField]  private float maxChangeTime;

    /// <summary>
    /// list with fight audio clips
    /// </summary>
    [SerializeField]  private List<AudioClip> audioClips;

    /// <summary>
    /// audio clip that will play when boss appears
    /// </summary>
    [SerializeField]  private AudioClip bossSong;

    /// <summary>
    /// count of how mach play current audio clip
    /// </summary>
    private float currentChangeTime;

    /// <summary>
    /// audio source to place sound
    /// </summary>
    private AudioSource audioSource;

    /// <summary>
    /// game contoller to get boss 
    /// </summary>
    private BaseGameController gameController;

    /// <summary>
    /// was song switched to boss
    /// </summary>
    private bool isBossSong;

    /// <summary>
    /// changing current audio clips to the fight one
    /// </summary>
    void SetRandomAudio()
    {
        // Stop before swapping the clip so the new clip starts from the beginning instead of
        // replacing one mid-play.
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
        // The int overload of Random.Range excludes the upper bound, so the index is 0..Count-1.
        // audioClips must not be empty.
        audioSource.clip = audioClips[UnityEngine.Random.Range(0, audioClips.Count)];
        audioSource.Play();

        //reset sound switch timer
        currentChangeTime = UnityEngine.Random.Range(minChangeTime, maxChangeTime);
    }

    /// <summary>
    /// initializing
    /// </summary>
    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        gameController = FindObjectOfType<BaseGameController>();
    }

    /// <summary>
    /// starting playing audio 
    /// </summary>
    private void Start()
    {
        // Subscribed in Start rather than Awake because gameController is only found in Awake.
        gameController.TapToStartEvent += ChangeAudioAfterFight;
        SetRandomAudio();
    }

    /// <summary>
    /// subscribing on ap to start click event
    /// </summary>
    private void ChangeAudioAfterFight(bool value)
    {
        // A false value is ignored and isBossSong keeps its state.
        if (value)
        {
            if (gameController.Enemy.IsBoss)
            {
                audioSource.clip = bossSong;
                audioSource.Play();
                isBossSong = true;
                return;
            }
            else
            {
                // A non-boss fight only clears the flag and leaves the clip alone. The current
                // song keeps playing until Update finds the timer at or below zero.
                isBossSong = false;
            }
        }
    }

    /// <summary>
    /// updating
    /// </summary>
    void Update()
    {
        // The timer still counts down while the boss song plays. So once isBossSong is cleared,
        // the switch usually happens on the very next frame.
        if (currentChangeTime <= 0 && !isBossSong)
        {
            SetRandomAudio();
        }
        else
        {
            currentChangeTime -= Time.deltaTime;
        }
    }
}
