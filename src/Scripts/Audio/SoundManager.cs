using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// class, that responsible for all sound in the game
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// list with all audio sources in game scene 
    /// </summary>
    private List<AudioSource> audioSources = new List<AudioSource>();

    /// <summary>
    /// is audio on now
    /// </summary>
    private bool isSoundOn = true;

    /// <summary>
    /// value of how mach decrease all audio volume
    /// </summary>
    private float soundModificator = 0.5f;

    /// <summary>
    /// is sound muted from time sound was muted and unmuted
    /// </summary>
    private bool isSoundMutedExceptBackground;

    /// <summary>
    /// manager responsible for saving and loading the game state
    /// </summary>
    private DataManager dataManager;



    /// <summary>
    /// event that responsible for updating soundIcon and avoid null reference bug when loading saves
    /// </summary>
    public event VoidAction SoundMuteChange;

    #region properries

    /// <summary>
    /// getter and setter for soundOn
    /// </summary>
    public bool IsSoundOn {
        get
        {
            return isSoundOn;
        }
        private set
        {
            isSoundOn = value;
            // With no subscribers the event is null, so it is only raised when someone listens.
            if(SoundMuteChange != null)
            {
                SoundMuteChange();
            }
        }
    }

    /// <summary>
    /// getter and setter for _soundModificator, that applaing new value every setter
    /// </summary>
    public float SoundModificator
    {
        get { return soundModificator; }
        // Every assignment applies the volume and saves, including the ones made by LoadMemento
        // and the slider.
        set { soundModificator = value; ApplaySoundModificator(); }
    }

    #endregion properries

    /// <summary>
    /// applay current soundModificator to the AudioListener
    /// </summary>
    public void ApplaySoundModificator()
    {
        // AudioListener.volume is global for every source, in the range 0..1.
        AudioListener.volume = soundModificator;
        // The memento is filled before SaveData so the written save holds the new values.
        SaveMemento();
        dataManager.SaveData();
    }

    /// <summary>
    /// make sound mute except background audio (backgrounder have tag BackgroundAudio)
    /// </summary>
    public void MuteSoundExceptBackground()
    {
        // The flag is recorded even when sound is off, so ChangeMuteAllSound later leaves
        // non-background sources muted while the pause is active.
        isSoundMutedExceptBackground = true;

        // With sound off every source is already muted, so only the flag changes.
        if (!IsSoundOn)
        {
            return;
        }

        foreach (var source in audioSources)
        {
            if (source.tag != "BackgroundAudio")
            {
                source.mute = true;
            }
        }
    }

    /// <summary>
    /// and unmute after MuteSoundExceptBackground
    /// </summary>
    public void UnMuteSoundExceptBackground()
    {
        isSoundMutedExceptBackground = false;

        // With sound off, sources stay muted; the flag reset alone lets a later unmute reach them.
        if (!IsSoundOn)
        {
            return;
        }

        foreach (var source in audioSources)
        {
            if (source.tag != "BackgroundAudio")
            {
                source.mute = false;
            }
        }
    }

    /// <summary>
    /// changing mute state for each audio soure and save it
    /// </summary>
    /// <param name="isMute">need or not to do audio mute</param>
    public void ChangeMuteAllSound(bool isMute)
    {
        //make mute or unmute each audioSource
        foreach (var source in audioSources)
        {
            // While paused, non-background sources keep their pause mute and only background
            // sources follow the global state.
            if (isSoundMutedExceptBackground && source.tag != "BackgroundAudio")
            {
                continue;
            }


            source.mute = isMute;
        }

        // Set after the loop so SoundMuteChange subscribers see the final state.
        IsSoundOn = !isMute; //if sound muted is off
        SaveMemento();
        dataManager.SaveData();
    }

    /// <summary>
    /// save manager state via memento pattern
    /// </summary>
    public void SaveMemento()
    {
        // Without a memento nothing is recorded. Start creates one before the first call.
        if(dataManager.Save.SoundManagerMemento == null)
        {
            return;
        }

        dataManager.Save.SoundManagerMemento.IsSoundOn = IsSoundOn;
        dataManager.Save.SoundManagerMemento.SoundModificator = SoundModificator;
    }

    /// <summary>
    /// load manager state via memento pattern
    /// </summary>
    public void LoadMemento()
    {
        if (dataManager.Save.SoundManagerMemento == null) 
        {
            return;
        }

        // Raises SoundMuteChange. The SoundModificator setter also applies the volume and saves
        // again, writing back the same values.
        IsSoundOn = dataManager.Save.SoundManagerMemento.IsSoundOn;
        SoundModificator = dataManager.Save.SoundManagerMemento.SoundModificator;
    }

    /// <summary>
    /// function that called when a new level was loaded
    /// used for applay sound modificator and mute, because it has to find and repair all audio sources
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        // Sources from the previous scene are destroyed on load, so the list is rebuilt from the
        // new scene.
        audioSources.Clear();
        audioSources.AddRange(FindObjectsOfType<AudioSource>());

        ApplaySoundModificator();
        // Reapplies the saved mute state to the newly found sources.
        ChangeMuteAllSound(!IsSoundOn);
    }

    /// <summary>
    /// applay special rules 
    /// this gameobject won't be destroyed during loading levels
    /// finding dataManager
    /// </summary>
    void Awake()
    {
        // Survives scene loads, which is why OnLevelWasLoaded here runs for every later scene.
        DontDestroyOnLoad(transform.gameObject);
        dataManager = FindObjectOfType<DataManager>();
    }

    /// <summary>
    /// load state of memento and save it 
    /// then mute all audio sources if need 
    /// </summary>
    void Start()
    {
        //load save
        if(dataManager.Save.SoundManagerMemento == null)
        {
            // First run: the new memento gets this manager's field defaults (sound on, modificator
            // 0.5).
            dataManager.Save.SoundManagerMemento = new SoundManagerMemento();
            SaveMemento();
        }
        else
        {
            LoadMemento();
        }


        // Start covers only the first scene; later scenes are collected in OnLevelWasLoaded.
        audioSources.AddRange(FindObjectsOfType<AudioSource>());
        ApplaySoundModificator();
        ChangeMuteAllSound(!IsSoundOn);
    }

}
