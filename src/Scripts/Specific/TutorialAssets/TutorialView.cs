using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// class that shows the tutorial to the player: ok panel, stage text and combo message
/// </summary>
public class TutorialView : MonoBehaviour
{
    /// <summary>
    /// panel which is shown while the game waits for the player
    /// </summary>
    [SerializeField]
    private GameObject okPanel;

    /// <summary>
    /// button of the ok panel which starts the fight
    /// </summary>
    [SerializeField]
    private Button okButton;

    /// <summary>
    /// text of the current tutorial stage
    /// </summary>
    [SerializeField]
    private Text tutorialText;

    /// <summary>
    /// message that hero can use combo attack
    /// </summary>
    [SerializeField]
    private GameObject comboMessage;

    /// <summary>
    /// tutorial game controller
    /// </summary>
    private TutorialGameController tutorialGameController;

    /// <summary>
    /// language manager
    /// </summary>
    private LangManager langManager;

    /// <summary>
    /// show ok panel and stage text while game waits for the player, hide panel when game starts
    /// </summary>
    private void OnTapToStart(bool value)
    {
        okPanel.SetActive(value);

        if (value)
        {
            UpdateTutorialText();
        }
    }

    /// <summary>
    /// set the text of the current stage
    /// </summary>
    private void UpdateTutorialText()
    {
        switch (tutorialGameController.CurrentTutorialStage)
        {
            case TutorialStage.HeroActions:
                tutorialText.text = langManager.GetString("tutorial_hero_actions");
                break;
            case TutorialStage.BlockEnemyActions:
                tutorialText.text = string.Format(langManager.GetString("tutorial_block_actions"),
                    tutorialGameController.CurrentBlockActions, tutorialGameController.NeedBlockActions);
                break;
            case TutorialStage.WinBlockEnemy:
                tutorialText.text = langManager.GetString("tutorial_win_block");
                break;
            case TutorialStage.GetCombo:
                tutorialText.text = langManager.GetString("tutorial_get_combo");
                break;
            case TutorialStage.MakeCombo:
                tutorialText.text = langManager.GetString("tutorial_make_combo");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// show message that hero can use combo attack
    /// </summary>
    private void ShowComboMessage()
    {
        comboMessage.SetActive(true);
        tutorialText.text = langManager.GetString("tutorial_make_combo");
    }

    /// <summary>
    /// assigning instances and subscribing on events
    /// </summary>
    private void Awake()
    {
        tutorialGameController = FindObjectOfType<TutorialGameController>();
        langManager = FindObjectOfType<LangManager>();

        okButton.onClick.AddListener(tutorialGameController.PlayerPressedOk);
        tutorialGameController.TapToStartEvent += OnTapToStart;
        tutorialGameController.UpdateTutorialTextEvent += UpdateTutorialText;
        tutorialGameController.ShowUseComboAttack += ShowComboMessage;
    }

    /// <summary>
    /// hiding panel and message until they are needed
    /// </summary>
    private void Start()
    {
        okPanel.SetActive(false);
        comboMessage.SetActive(false);
    }
}
