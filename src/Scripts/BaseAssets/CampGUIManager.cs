using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// class that controlling main 
/// </summary>
public class CampGUIManager : MonoBehaviour
{
    /// <summary>
    /// start button to start fight
    /// </summary>
    [SerializeField]  private Button startButton;

    /// <summary>
    /// text for available gold
    /// </summary>
    [SerializeField]   private Text goldText;

    /// <summary>
    /// text of hero current lvl count
    /// </summary>
    [SerializeField]    private Text lvlText;

    /// <summary>
    /// lvl progress bar
    /// </summary>
    [SerializeField]    private ProgressBar xpProgress;

    /// <summary>
    /// text for progress in % 
    /// </summary>
    [SerializeField]    private Text progressText;

    /// <summary>
    /// quest text 
    /// </summary>
    [SerializeField]    private Text questText;

    /// <summary>
    /// switch it when hardMode was opened
    /// </summary>
    [SerializeField]
    private GameObject hardModeWindow;

    /// <summary>
    /// game language maanger
    /// </summary>
    private LangManager langManager;

    /// <summary>
    /// hero upgrade manager - switches between camp and combat scenes and contain all information about player
    /// </summary>
    private HeroUpgradeManager heroUpgradeManager;

    /// <summary>
    /// manager that controll locations
    /// </summary>
    private LocationSelect locationSelect;

    /// <summary>
    /// generic manager
    /// </summary>
    private GenericManager genericManager;

    /// <summary>
    /// method for updating gold text 
    /// </summary>
    public void UpdateGoldText()
    {
        // The cast truncates fractional gold, e.g. 12.9 shows as 12.
        goldText.text = string.Format("{0}", (int)heroUpgradeManager.CurrentGoldCount);
    }

    /// <summary>
    /// method for updating lvl text
    /// </summary>
    public void UpdateLvlText()
    {
        lvlText.text = string.Format("{0} {1}",
            langManager.GetString("level"), heroUpgradeManager.CurrentHeroLevel);
    }

    /// <summary>
    /// method for updating xp
    /// </summary>
    public void UpdateXpProgress()
    {
        xpProgress.SetProgressInstantly(
            heroUpgradeManager.CurrentHeroXp, heroUpgradeManager.XpPerLevel);
        // The percent is truncated, e.g. xp 37 of 120 is 30.83, shown as "30%".
        progressText.text = string.Format("{0}%", (int)(heroUpgradeManager.CurrentHeroXp * 100f / heroUpgradeManager.XpPerLevel));
    }

    /// <summary>
    /// method for updating quest text
    /// </summary>
    public void UpdateQuestText()
    {
        // The localized "quest_text" format expects {0} as enemy level and {1} as quest gold.
        questText.text = string.Format(langManager.GetString("quest_text"),
                        QuestManager.GetEnemyLevel(heroUpgradeManager.CurrentQuestLevel),
                        QuestManager.GetQuestGold(heroUpgradeManager.CurrentQuestLevel));
    }

    /// <summary>
    /// turn on hard mode window
    /// </summary>
    private void ShowHardModeWindow()
    {
        // Shown only once per save: the flag is set and stored so later camp visits skip the
        // window.
        if(genericManager.IsHardMode && !genericManager.IsHardWindowShown)
        {
            hardModeWindow.SetActive(true);
            genericManager.IsHardWindowShown = true;
            genericManager.SaveMemento();
        }
    }

    /// <summary>
    /// initializing values and subscribing on updating gold text
    /// </summary>
    void Awake()
    {
        langManager = FindObjectOfType<LangManager>();
        heroUpgradeManager = FindObjectOfType<HeroUpgradeManager>();
        locationSelect = FindObjectOfType<LocationSelect>();
        genericManager = FindObjectOfType<GenericManager>();
        // startButton is optional; without it no fight can be started from this manager.
        if (startButton != null)
        {
            startButton.onClick.AddListener(StartFightScene);
        }           
    }

    /// <summary>
    /// starting game
    /// </summary>
    void Start()
    {
        // Subscribe and then update at once so the text is right before the first gold change.
        heroUpgradeManager.GoldCountHasChanged += UpdateGoldText;
        UpdateGoldText();

        UpdateLvlText();
        UpdateXpProgress();
        ShowHardModeWindow();
        UpdateQuestText();
    }

    /// <summary>
    /// starts location map
    /// </summary>
    void StartFightScene()
    {
        locationSelect.ShowLocationSelectPanel();
    }

    /// <summary>
    /// unsubscribing on events
    /// </summary>
    void OnDestroy()
    {
        // Removes the handler so the event no longer calls this destroyed object.
        heroUpgradeManager.GoldCountHasChanged -= UpdateGoldText;
    }
}
