/*
 * Pauses the game behind a quit-confirmation dialog and quits when the player confirms. The Escape
 * key and every 'no' button share one toggle, so each press flips between paused and running.
 * Pausing mutes all sound except the background and freezes Time.timeScale; resuming undoes both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExitFromGameWindowManager : MonoBehaviour
{
    [SerializeField]
    private GameObject dialogWindow;
    [SerializeField]
    private List<Button> noButtons;
    [SerializeField]
    private Button yesButton;

    private SoundManager soundManager;
    private bool isStop = false;

    void ExitFromGame()
    {
        soundManager.UnMuteSoundExceptBackground();
        Time.timeScale = 1f;

        Application.Quit();
    }

    /// <summary>
    /// Flips the shared pause flag, so the same call both opens and closes the dialog.
    /// </summary>
    void StopOrPlayGame()
    {
        isStop = !isStop;
        if (isStop)
        {
            soundManager.MuteSoundExceptBackground();
            dialogWindow.SetActive(isStop);
            Time.timeScale = 0;
        }
        else
        {
            soundManager.UnMuteSoundExceptBackground();
            Time.timeScale = 1f;
            dialogWindow.SetActive(isStop);
        }
    }

    void Awake()
    {
        soundManager = FindObjectOfType<SoundManager>();

        foreach (var b in noButtons)
        {
            b.onClick.AddListener(StopOrPlayGame);
        }
        yesButton.onClick.AddListener(ExitFromGame);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            StopOrPlayGame();
        }
    }
}
