using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// class that responsible for sound button controll (placed all over the game)
/// </summary>
[RequireComponent(typeof(Button))]
public class SoundButton : MonoBehaviour
{
    /// <summary>
    /// field for changing image if sound state was changed
    /// </summary>
    [SerializeField]    private Image soundIconImage;

    /// <summary>
    /// sprite for sound on icon
    /// </summary>
    [SerializeField]    private Sprite soundOnIcon;

    /// <summary>
    /// sprite for sound off icon
    /// </summary>
    [SerializeField]    private Sprite soundOffIcon;

    /// <summary>
    /// sound manager 
    /// </summary>
    private SoundManager soundManager;

    /// <summary>
    /// button to switch sound off or on
    /// </summary>
    private Button soundButton;

    #region methods

    /// <summary>
    /// change icon image depend on sound state
    /// subscribe on sound manager event
    /// </summary>
    private void ChangeIconWhenSoundMute()
    {
        if (soundManager.IsSoundOn)
        {
            soundIconImage.sprite = soundOnIcon;
        }
        else
        {
            soundIconImage.sprite = soundOffIcon;
        }
    }

    /// <summary>
    /// change sound state and save it
    /// </summary>
    private void ChangeSoundMute()
    {
        // Passing the current on-state as the mute flag makes this a toggle: when sound is on it
        // mutes, when off it unmutes.
        soundManager.ChangeMuteAllSound(soundManager.IsSoundOn);
    }

    #endregion methods

    #region system functions

    /// <summary>
    /// initializing values
    /// </summary>
    private void Awake()
    {
        // Needs a SoundManager in the scene; it is used by every handler below.
        soundManager = FindObjectOfType<SoundManager>();
        soundButton = GetComponent<Button>();

        soundButton.onClick.AddListener(ChangeSoundMute);
    }

    /// <summary>
    /// subscribing on events
    /// </summary>
    private void Start()
    {
        // Paired with the removal in OnDestroy so the manager stops calling this button once it is
        // gone.
        soundManager.SoundMuteChange += ChangeIconWhenSoundMute;
    }

    /// <summary>
    /// change icon to proper state
    /// </summary>
    private void OnEnable()
    {
        // OnEnable runs after Awake, so soundManager is set. It refreshes the icon each time the
        // button reappears, covering changes made while it was hidden.
        ChangeIconWhenSoundMute();
    }

    /// <summary>
    /// unsubscribing on events
    /// </summary>
    private void OnDestroy()
    {
        soundManager.SoundMuteChange -= ChangeIconWhenSoundMute;
    }

    #endregion system functions
}
