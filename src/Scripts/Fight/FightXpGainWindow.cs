/*
 * Runs the post-fight results window: it fills in hero level, gold, best combo and reached level,
 * then animates the XP bar through each level gained. Awake caches the managers and wires the
 * buttons, Start then hides the window, and ShowWindow reactivates it and runs the animation
 * coroutine. Every button handler ignores clicks until the show animation on animator layer 0 has
 * played through once. Menu and Retry commit the fight's rewards to the hero through
 * FightHeroProgressManager before loading a scene. Ad offers a revive through a rewarded ad, and
 * Share opens the Android share sheet.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FightXpGainWindow : MonoBehaviour
{
    [SerializeField]
    private Button adButton;
    [SerializeField]
    private Button menuButton;
    [SerializeField]
    private Button retryButton;
    [SerializeField]
    private Button shareButton;
    [SerializeField]
    private ProgressBar levelProgressBar;
    [SerializeField]
    private Text heroLevelText;
    [SerializeField]
    private Text earnedGoldText;
    [SerializeField]
    private Text earnedGoldFromQuestText;
    [SerializeField]
    private Text bestComboText;
    [SerializeField]
    private Text maxLevelText;
    [SerializeField]
    private AnimationClip showAnimation;
    [SerializeField]
    private AudioClip levelUp;

    private BaseGameController gameController;
    private FightHeroProgressManager fightHeroProgressManager;
    private HeroUpgradeManager heroUpgradeManager;
    private FightStatistic fightStatistic;
    private LangManager langManager;

    private Animator animator;
    private AudioSource audioSource;

    /// <summary>
    /// Seconds spent on each full bar fill and on the final partial fill; the level-up clip plays
    /// after each full fill.
    /// </summary>
    [SerializeField]
    private float timeToFillOneLevel = 1f;

    #region Public
    public void ShowWindow()
    {
        // Activation must come first, because Unity cannot start a coroutine on an inactive
        // object.
        gameObject.SetActive(true);
        StartCoroutine(SetWindowData());
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }
    #endregion //Public

    #region Private

    /// <summary>
    /// A simple animation to show the result of the fight,
    /// earned Xp, how many levels you have earned and so on
    /// </summary>
    private IEnumerator SetWindowData()
    {
        animator.Play("Panel_Show");

        heroLevelText.text = string.Format("{0} - {1}", langManager.GetString("hero_level"), heroUpgradeManager.CurrentHeroLevel);
        earnedGoldText.text = string.Format("+{0}", (int)fightHeroProgressManager.GainedGold);
        bestComboText.text = string.Format("{0} {1}", langManager.GetString("best_combo"), fightStatistic.MaxComboPoints);
        maxLevelText.text = string.Format("{0} {1}", langManager.GetString("max_level"), gameController.CurrentEnemyLevel);

        // Once the hero has been revived, the ad revive is disabled.
        if (gameController.IsRevived)
        {
            adButton.interactable = false;
        }
        if(fightHeroProgressManager.IsQuestComplete())
        {
            earnedGoldFromQuestText.gameObject.SetActive(true);
            earnedGoldFromQuestText.text = string.Format(langManager.GetString("quest_gold"), fightHeroProgressManager.GainedGoldFromQuest);
        }

        // The bar starts empty, and counting XP begins only after the show animation's length has
        // elapsed.
        levelProgressBar.SetProgressInstantly(0, heroUpgradeManager.XpPerLevel);
        yield return new WaitForSeconds(showAnimation.length);

        // The values here are only for display; the XP is not added to the hero until
        // SaveProgress. Example with XpPerLevel 100, current XP 30 and 250 gained: total 280,
        // levelCount 2.8, levelsGot 2, xpLeft 80.
        float currentXp = heroUpgradeManager.CurrentHeroXp + fightHeroProgressManager.GainedXp;
        float levelCount = currentXp / heroUpgradeManager.XpPerLevel;
        int levelsGot = (int)levelCount;
        float xpLeft = (levelCount - levelsGot) * heroUpgradeManager.XpPerLevel;

        yield return new WaitForSeconds(0.5f);

        // Each gained level fills the bar to full while the fill sound plays, then plays the
        // level-up clip, shows level CurrentHeroLevel + i and empties the bar for the next pass.
        for (int i = 1; i <= levelsGot; i++)
        {
            levelProgressBar.SetProgress(heroUpgradeManager.XpPerLevel, heroUpgradeManager.XpPerLevel);
            
            audioSource.Play();
            yield return new WaitForSeconds(timeToFillOneLevel);
            audioSource.Stop();

            audioSource.PlayOneShot(levelUp);
            heroLevelText.text = string.Format("{0} - {1}", langManager.GetString("hero_level"), heroUpgradeManager.CurrentHeroLevel + i);

            levelProgressBar.SetProgressInstantly(0, heroUpgradeManager.XpPerLevel);
        }
        levelProgressBar.SetProgress(xpLeft, heroUpgradeManager.XpPerLevel);
        // With no remainder the bar is left empty, so neither the fill sound nor the wait is
        // needed.
        if(xpLeft!=0)
        {
            audioSource.Play();
            yield return new WaitForSeconds(timeToFillOneLevel);
            audioSource.Stop();
        }
    }

    private void AdButtonClick()
    {
        if (IsClickWhileShowing())
        {
            return;
        }

        FindObjectOfType<AdManager>().ShowRewardedAd(HandleShowResult);
    }

    /// <summary>
    /// Only a finished ad revives the hero; a skipped or failed ad changes nothing but the log.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                gameController.RessurectHero();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    private void ShareButtonClick()
    {
        if (IsClickWhileShowing())
        {
            return;
        }
        
        string linkToPlay = "https://play.google.com/store/apps/details?id=com.samplestudio.ComboQuest";
        string shareTitle = langManager.GetString("share_button_caption");
        string shareMsg = string.Format(langManager.GetString("share_button_body"), fightStatistic.MaxComboPoints, gameController.CurrentEnemyLevel);
        shareMsg = string.Format("{0} {1}", shareMsg, linkToPlay);
        Debug.Log(shareTitle + " " + shareMsg);

        // Builds a plain-text ACTION_SEND intent with a subject and a body, then starts it from
        // Unity's current Android activity through the Android Java bridge.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareTitle);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMsg);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    private void MenuButtonClick()
    {
        if (IsClickWhileShowing())
        {
            return;
        }

        // Rewards are committed before leaving, because loading the scene ends this window.
        FindObjectOfType<LoadingPanel>().Show();
        SaveProgress();
        SceneManager.LoadScene("Base");
    }

    private void RetryButtonClick()
    {
        if (IsClickWhileShowing())
        {
            return;
        }

        FindObjectOfType<LoadingPanel>().Show();
        SaveProgress();
        SceneManager.LoadScene("Fight");
    }

    private bool IsClickWhileShowing()
    {
        // A normalizedTime below 1 means the current state on layer 0 has not yet played through
        // once, so the show animation is still running.
        return animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f;
    }

    private void SaveProgress()
    {
        fightHeroProgressManager.AddToHero();
    }

    private void Awake()
    {
        fightHeroProgressManager = FindObjectOfType<FightHeroProgressManager>();
        heroUpgradeManager = FindObjectOfType<HeroUpgradeManager>();
        langManager = FindObjectOfType<LangManager>();
        gameController = FindObjectOfType<BaseGameController>();
        fightStatistic = FindObjectOfType<FightStatistic>();

        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

        adButton.onClick.AddListener(AdButtonClick);
        menuButton.onClick.AddListener(MenuButtonClick);
        retryButton.onClick.AddListener(RetryButtonClick);
        shareButton.onClick.AddListener(ShareButtonClick);
    }

    private void Start()
    {
        // Awake has already run by this point, so the listeners and references stay ready while
        // the window waits hidden for ShowWindow.
        gameObject.SetActive(false);
    }
    #endregion //Private
}
