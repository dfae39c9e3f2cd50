/*
 * Accumulates the XP and gold earned during one fight and hands them to the hero at the end.
 * GameController calls AddXp and AddGold on each kill. AddToHero then adds the totals plus any
 * quest bonus to HeroUpgradeManager, sends a gameOver analytics event, advances the quest level if
 * it was completed, and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class FightHeroProgressManager : MonoBehaviour
{
    [SerializeField]
    private int enemiesWithHeroLevelCountToKill = 15;

    private float gainedXp;
    private float gainedGold;

    private HeroUpgradeManager heroUpgradeManager;
    private DataManager dataManager;
    private Hero hero;
    private LocationManager locationManager;
    private BaseGameController gameController;
    private AbilityManager abilityManager;

    public float GainedXp
    {
        get
        {
            return gainedXp;
        }
    }

    public float GainedGold
    {
        get
        {
            return gainedGold;
        }
    }

    public int GainedGoldFromQuest
    {
        get
        {
            // Computed on each read from the current quest level, so it changes once AddToHero
            // advances that level.
            int res = 0;
            if (IsQuestComplete())
            {
                res = QuestManager.GetQuestGold(heroUpgradeManager.CurrentQuestLevel);
            }

            return res;
        }
    }

    public void AddXp(int enemyLevel)
    {
        // получаем сумму опыта для прокачки 1-го уровня
        float xpPerLevel = heroUpgradeManager.XpPerLevel;

        // A tenth of a level's XP, raised the more the enemy outlevels the hero and damped by hero
        // level: 100 XP per level, enemy 5 and hero 3 give 10 × 12 / 18 ≈ 6.67; a hero ten or more
        // levels above the enemy gets nothing.
        float gainedXpLocal = xpPerLevel / 10;

        gainedXpLocal = gainedXpLocal * Mathf.Max(0, 10 + enemyLevel - heroUpgradeManager.CurrentHeroLevel) / (enemiesWithHeroLevelCountToKill + heroUpgradeManager.CurrentHeroLevel);

        this.gainedXp += gainedXpLocal;
    }

    public void AddGold(int enemyLevel)
    {
        // Level 4, income multiplier 1.5 and location multiplier 2 add 12 gold.
        gainedGold += enemyLevel * hero.CurrentStats.GoldIncomeMultiplayer * locationManager.GetCurrentLocation().GoldEarnMultiplier;
    }

    public void AddToHero()
    {
        heroUpgradeManager.AddXp(gainedXp);
        heroUpgradeManager.CurrentGoldCount += GainedGold + GainedGoldFromQuest;
        // The cast truncates the fight gold, e.g. 12.7 becomes 12, before the quest bonus is
        // added.
        heroUpgradeManager.GoldEarnedLastTime = (int)GainedGold + GainedGoldFromQuest;

        Dictionary<string, object> analyticParams = new Dictionary<string, object>
        {
            { "gainedXp", gainedXp },
            { "GainedGold", GainedGold },
            { "GainedGoldFromQuest", GainedGoldFromQuest },
            { "CurrentLevel", heroUpgradeManager.CurrentHeroLevel },
            { "CurrentLocation", locationManager.GetCurrentLocation().LocationName },
            { "CurrentWeapon", string.Format("{0}({1})", heroUpgradeManager.CurrentHeroWeapon.ItemName, heroUpgradeManager.CurrentHeroWeapon.ItemId) },
            { "CurrentShield", string.Format("{0}({1})", heroUpgradeManager.CurrentHeroShield.ItemName, heroUpgradeManager.CurrentHeroShield.ItemId) }
        };
        var activeAbilities = abilityManager.GetActiveAbilities();
        for (int i = 0; i < activeAbilities.Count; i++)
        {
            // Each active ability is reported under its group name; two abilities of one group
            // would make Add throw.
            analyticParams.Add(activeAbilities[i].AbilityGroup.GroupName, activeAbilities[i].AbilityName);
        }
        Analytics.CustomEvent("gameOver", analyticParams);

        // Advanced last, so the gold and analytics above use the quest just completed.
        if (IsQuestComplete())
        {
            heroUpgradeManager.CurrentQuestLevel++;
        }

        heroUpgradeManager.SaveMemento();
        dataManager.SaveData();
    }

    public bool IsQuestComplete()
    {
        // Complete once the level exceeds the quest's target, e.g. quest level 2 needs level 11 or
        // more.
        return gameController.CurrentEnemyLevel > QuestManager.GetEnemyLevel(heroUpgradeManager.CurrentQuestLevel);
    }

    void Awake()
    {
        heroUpgradeManager = FindObjectOfType<HeroUpgradeManager>();
        locationManager = FindObjectOfType<LocationManager>();
        dataManager = FindObjectOfType<DataManager>();
        hero = FindObjectOfType<Hero>();
        gameController = FindObjectOfType<BaseGameController>();
        abilityManager = FindObjectOfType<AbilityManager>();
    }
}
