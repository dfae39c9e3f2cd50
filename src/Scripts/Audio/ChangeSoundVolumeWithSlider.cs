using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// class responsible for changing all sounds modificator and save it every change
/// </summary>
[RequireComponent(typeof(Slider))]
public class ChangeSoundVolumeWithSlider : MonoBehaviour
{
    /// <summary>
    /// slider component 
    /// </summary>
    private Slider slider;

    /// <summary>
    /// sound manager 
    /// </summary>
    private SoundManager soundManager;

    /// <summary>
    /// change sound modificator and save it
    /// voidfloat to subscribe on onValueChanged event
    /// </summary>
    private void ChangeSoundVolume(float volume)
    {
        // Goes through the property setter, so every slider move also applies the volume and
        // writes the save.
        soundManager.SoundModificator = volume;
    }

    /// <summary>
    /// checks of new scene loading to set proper slider value
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        // Resyncs the slider with the persistent manager after each scene load.
        slider.value = soundManager.SoundModificator;
    }

    /// <summary>
    /// initializing values and subscribes on slider event
    /// </summary>
    private void Awake()
    {
        slider = GetComponent<Slider>();
        soundManager = FindObjectOfType<SoundManager>();

        // The listener is added before the value is set. If the assignment below changes the
        // value, it fires ChangeSoundVolume, which saves.
        slider.onValueChanged.AddListener(ChangeSoundVolume);
        slider.value = soundManager.SoundModificator;
    }
}
