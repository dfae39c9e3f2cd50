/*
 * Offers bonus gold for watching a rewarded ad. Start labels the button with the bonus. A finished
 * ad adds that gold, saves both the upgrade memento and the game data, and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MenuWatchAdForGoldButton : MonoBehaviour
{
    [SerializeField]
    private Text text;
    [SerializeField]
    private Button button;

    private HeroUpgradeManager heroUpgradeManager;
    private DataManager dataManager;
    [SerializeField]
    private int minGoldBonus = 100;
    [SerializeField]
    private int maxGoldMultiplierBonus = 2000;

    #region Private

    private void ShowAdvAndAddGold()
    {
        FindObjectOfType<AdManager>().ShowRewardedAd(HandleShowResult);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                heroUpgradeManager.CurrentGoldCount += GetBonusGold();
                heroUpgradeManager.SaveMemento();
                dataManager.SaveData();
                // Hiding the button stops the reward from being claimed again while it stays
                // inactive.
                this.gameObject.SetActive(false);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// Scales last run's gold by 1.7, truncated, when it is at most maxGoldMultiplierBonus, then
    /// applies the minGoldBonus floor. For example, 50 becomes 85 and then 100, 1000 becomes 1700,
    /// and 5000 stays 5000.
    /// </summary>
    private int GetBonusGold()
    {
        int goldEarned = heroUpgradeManager.GoldEarnedLastTime;
        if (goldEarned <= maxGoldMultiplierBonus)
        {
            goldEarned = (int)(goldEarned * 1.7f);
        }
        return Mathf.Max(minGoldBonus, goldEarned);
    }

    private void Start()
    {
        heroUpgradeManager = FindObjectOfType<HeroUpgradeManager>();
        dataManager = FindObjectOfType<DataManager>();
        
        button.onClick.AddListener(ShowAdvAndAddGold);
        text.text = string.Format("+{0}", GetBonusGold());
    }
    #endregion //Private
}
