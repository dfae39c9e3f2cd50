using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// class that responsible for turning on or off back to camp window and stop the game while is on
/// </summary>
public class BackToCampFromFightWindow : MonoBehaviour
{
    /// <summary>
    /// the window it self
    /// </summary>
    [SerializeField]    private GameObject backToCampWindow;

    /// <summary>
    /// list with all no buttons to stop click ok button
    /// </summary>
    [SerializeField]    private List<Button> noButtons;

    /// <summary>
    /// button to back to base
    /// </summary>
    [SerializeField]    private Button yesButton;

    /// <summary>
    /// sound manager (used for muting or unmuting sound if window was opened/closed
    /// </summary>
    private SoundManager soundManager;

    /// <summary>
    /// is window opened or closed
    /// </summary>
    private bool isStop;

    /// <summary>
    /// name of the base scene
    /// </summary>
    [SerializeField]    private string baseSceneName = "Base";

    /// <summary>
    /// back to camp
    /// </summary>
    private void ExitToCamp()
    {
        //unmute all sound
        soundManager.UnMuteSoundExceptBackground();

        //unstop time
        Time.timeScale = 1f;

        // timeScale is global and carries into the next scene, so it is restored before loading.
        // UnMuteSoundExceptBackground also clears the persistent pause flag, which would otherwise
        // keep non-background sources muted after the load.
        SceneManager.LoadScene(baseSceneName);
    }

    /// <summary>
    /// open or close window and pause game
    /// </summary>
    private void StopOrPlayGame()
    {
        //invert state
        isStop = !isStop;

        //execute code depend on window state
        if (isStop)
        {
            // Opening: mute, show the window, then freeze time.
            soundManager.MuteSoundExceptBackground();
            backToCampWindow.SetActive(isStop);
            Time.timeScale = 0;
        }
        else
        {
            // Closing mirrors opening: unmute and resume time before hiding the window.
            soundManager.UnMuteSoundExceptBackground();
            Time.timeScale = 1;
            backToCampWindow.SetActive(isStop);
        }
    }

    /// <summary>
    /// subscribing on buttons events
    /// </summary>
    private void Awake()
    {
        soundManager = FindObjectOfType<SoundManager>();

        // Every "no" button toggles, so each one closes the open window.
        foreach (Button button in noButtons)
        {
            button.onClick.AddListener(StopOrPlayGame);
        }

        yesButton.onClick.AddListener(ExitToCamp);
    }

    /// <summary>
    /// if user click Esc key on keybord
    /// </summary>
    private void Update()
    {
        // Input is still read with timeScale at 0, so Escape both opens and closes the window.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            StopOrPlayGame();
        }
    }
}
