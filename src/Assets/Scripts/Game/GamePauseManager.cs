/*
 * Toggles gameplay pause by switching the action panel's spawning, cursor and action freezing on
 * or off. StopGame with a positive time schedules StartGame after that delay. ForceStopGame sets a
 * lock that makes both ignore calls until ForceStart clears it. Sending the app to the background
 * during play shows the pause panel, mutes all but background sound and sets the time scale to
 * zero.
 */
using System.Collections;
using UnityEngine;

public class GamePauseManager : MonoBehaviour
{
    public bool IsGamePaused { get; private set; }
    public bool IsForcePaused { get; private set; }

    [SerializeField]
    private GameObject pausePanel;

    private ActionPanel actionPanel;
    private SoundManager soundManager;
    private BaseGameController gameController;

    public void StartGame(bool freeze = true)
    {
        // A delayed StartGame scheduled before ForceStopGame does nothing once it fires.
        if(IsForcePaused)
        {
            return;
        }

        IsGamePaused = false;
        actionPanel.IsSpawning = true;
        actionPanel.StartCursor();
        if (freeze)
        {
            actionPanel.UnFreezeAllActions();
        }
    }

    public IEnumerator StartGame(float time, bool freeze = true)
    {
        yield return new WaitForSeconds(time);
        StartGame(freeze);
    }

    public void StopGame(float time = 0, bool freeze = true)
    {
        if(IsForcePaused)
        {
            return;
        }

        IsGamePaused = true;
        actionPanel.IsSpawning = false;
        actionPanel.ResetAndStopCursor();
        if (freeze)
        {
            actionPanel.FreezeAllActions();
        }
        if (time > 0)
        {
            StartCoroutine(StartGame(time, freeze));
        }
    }

    public void ForceStopGame(bool freeze = true)
    {
        IsForcePaused = true;
        StopGame(0, freeze);
    }

    public void ForceStart(bool freeze = true)
    {
        IsForcePaused = false;
        StartGame(freeze);
    }

    private void PauseGameWithTimeScale()
    {
        pausePanel.SetActive(true);
        this.soundManager.MuteSoundExceptBackground();
        // WaitForSeconds uses scaled time, so delayed StartGame coroutines stay waiting while the
        // time scale is zero.
        Time.timeScale = 0;
    }

    private void Awake()
    {
        actionPanel = FindObjectOfType<ActionPanel>();
        soundManager = FindObjectOfType<SoundManager>();
        gameController = FindObjectOfType<BaseGameController>();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Not applied during the tap-to-start phase or an existing pause.
        if (pauseStatus && !gameController.IsTapToStart && !IsGamePaused && !IsForcePaused)
        {
            PauseGameWithTimeScale();
        }
    }
}
