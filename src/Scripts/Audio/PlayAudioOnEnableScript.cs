using UnityEngine;

/// <summary>
/// class, that switch on audio source every time object is activated
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PlayAudioOnEnableScript : MonoBehaviour
{
    /// <summary>
    /// audio source component that we have to switch on
    /// </summary>
    private AudioSource audioSource;

    /// <summary>
    /// checks when object was activated
    /// </summary>
    private void OnEnable()
    {
        // Play restarts the clip from the start every time the object is activated.
        audioSource = GetComponent<AudioSource>();
        audioSource.Play();
    }

}
