/*
 * Runs the fight loop of one location run. Start spawns the location background, copies that
 * location's enemy and boss lists and its starting level, then starts MoveHeroToNextEnemy. That
 * coroutine may show an interstitial ad, raises the level, spawns the next enemy off to the right
 * and slides it in while the hero runs, then waits for a tap. A miss-click on the action panel
 * triggers SuperAbilityOrPanish. An enemy death grants XP and gold and opens the upgrade panel,
 * whose upgrade starts the next approach; a hero death records the best score and shows the XP
 * window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class GameController : BaseGameController
{
    [SerializeField]
    private List<Enemy> enemies;

    [SerializeField]
    private List<Enemy> bosses;

    [SerializeField]
    private float enemyMovingSpeed;

    /// <summary>
    /// Every enemy level divisible by this value spawns a boss; see GetEnemyPrefab.
    /// </summary>
    [SerializeField]
    private int bossStage = 10;

    [SerializeField]
    private Transform enemySpawnParent;

    /// <summary>
    /// Set while an interstitial ad is showing; MoveHeroToNextEnemy polls it and HandleAdShowResult
    /// clears it.
    /// </summary>
    private bool isAdShownAndWaiting;
    /// <summary>
    /// True only during the approach; Update moves the enemy only while it is set.
    /// </summary>
    private bool isHeroMovingToEnemy;
    private ActionPanel actionPanel;
    private UpgradePanel upgradePanel;
    private FightXpGainWindow xpGainPanel;
    private FightHeroProgressManager fightHeroProgressManager;
    private LocationManager locationManager;
    private GenericManager genericManager;
    private AdManager adManager;

    public override void UpgradeStat(StatUpgrades stat)
    {
        base.UpgradeStat(stat);
        // The next approach starts only after the base upgrade, which is how the loop continues
        // after EnemyDies opened the upgrade panel.
        StartCoroutine(MoveHeroToNextEnemy());
    }

    public override void RessurectHero()
    {
        this.IsRevived = true;
        // Heals by ten times MaxHp, then clears the enemy-owned actions and the XP window left
        // from HeroDies before play restarts one second later.
        this.Hero.MakeHeal(this.Hero.MaxHp * 10);
        this.Hero.PushAnimation();
        this.actionPanel.DestroyAllActionsByOwner(ActionOwner.Enemy);
        this.xpGainPanel.HideWindow();
        StartCoroutine(PauseManager.StartGame(1));
    }

    IEnumerator MoveHeroToNextEnemy()
    {
        // No ad on the first start; the return value of ShowInterstitialAd decides whether the
        // loop below waits for HandleAdShowResult, checking every 0.25 s.
        if (adManager.ReadyToShowInterstitialAd() && !isFirstStart)
        {
            yield return new WaitForSeconds(0.5f);
            isAdShownAndWaiting = adManager.ShowInterstitialAd(HandleAdShowResult);
            while (isAdShownAndWaiting)
            {
                yield return new WaitForSeconds(0.25f);
            }
        }

        // The first approach keeps the location's starting level; every later one raises it by
        // one.
        if (!isFirstStart)
        {
            CurrentEnemyLevel++;
        }

        var timeToMove = UnityEngine.Random.Range(2f, 3f);
        var enemyPrefab = GetEnemyPrefab();
        // The enemy starts exactly as far right as it will travel, so it reaches SpawnPosition
        // when the run ends: speed 2 and time 2.5 put it 5 units right, and Update moves it back 2
        // units per second for 2.5 s.
        var distance = enemyMovingSpeed * timeToMove;
        CreateEnemy(enemyPrefab, new Vector2((enemyPrefab.SpawnPosition.x + distance), (enemyPrefab.SpawnPosition.y)));
        // Passing false keeps the enemy's local position values, so they are now measured from
        // enemySpawnParent.
        this.Enemy.gameObject.transform.SetParent(enemySpawnParent, false);
        OnStartMovingBackgroundEvent();
        this.Hero.RunAnimation();
        // Set only after the enemy exists, so Update never reads a missing Enemy during the
        // approach.
        this.isHeroMovingToEnemy = true;
        yield return new WaitForSeconds(timeToMove);
        OnStopMovingBackgroundEvent();
        this.Hero.IdleAnimation();
        this.isHeroMovingToEnemy = false;
        WaitForTap();
    }

    private void HandleAdShowResult(ShowResult result)
    {
        isAdShownAndWaiting = false;
        adManager.SetTimeToNextAdShow(1f);
    }

    IEnumerator HeroDiesShowWindow()
    {
        yield return new WaitForSeconds(1f);
        // Runs one second after death; the best score only rises, e.g. best 12 and level 15 stores
        // 15, and SetLocationBestScore ignores locations without a saved entry.
        if (locationManager.GetLocationBestScore(locationManager.GetCurrentLocation()) < CurrentEnemyLevel)
        {
            locationManager.SetLocationBestScore(locationManager.GetCurrentLocation(), CurrentEnemyLevel);
            locationManager.SaveMemento();
        }

        xpGainPanel.ShowWindow();
    }

    IEnumerator ShowUpgradePanel()
    {
        PauseManager.StopGame();
        yield return new WaitForSeconds(1f);
        upgradePanel.ShowPanel();
    }

    private Enemy GetEnemyPrefab()
    {
        // Level 20 with bossStage 10 picks bosses[1]; once levels outrun the boss list, e.g. level
        // 40 with two bosses, a random boss is used. Random.Range with ints excludes the upper
        // bound, so every index stays valid.
        if (CurrentEnemyLevel % bossStage == 0)
        {
            var currentBoss = CurrentEnemyLevel / bossStage - 1;
            if (currentBoss >= bosses.Count)
            {
                currentBoss = UnityEngine.Random.Range(0, bosses.Count);
            }

            return bosses[currentBoss];
        }
        else
        {
            var number = UnityEngine.Random.Range(0, enemies.Count);
            return enemies[number];
        }
    }

    private void SuperAbilityOrPanish()
    {
        // A full super-ability meter is spent on the enemy; otherwise the enemy strikes the hero.
        if (this.Hero.CurrentSuperAbilityPoints >= this.Hero.RequiredPointsToSuperAbility)
        {
            Hero.SuperAbility(this.Enemy);
        }
        else
        {
            var weapon = this.Enemy.Weapon;
            if (weapon != null)
            {
                weapon.CreateEffectOnAttack(this.Hero.transform.position);
            }
            var damage = this.Hero.MakeDamage(this.Enemy.CharacterDamage);
            // Floating text appears only for positive damage, with one decimal, e.g. 3 shows as
            // 3.0.
            if (damage > 0)
            {
                FloatingTextManager.Instance.CreateRedFloatingTextAt(damage.ToString("F1"),
                    this.Hero.FloatingTextSpawnPos);
            }
            AudioSource.PlayOneShot(this.Hero.HurtSound);
            this.Enemy.AttackAnimation();
        }
    }

    protected override void EnemyDies()
    {
        if (this.Enemy.IsBoss)
        {
            genericManager.BossesKilled++;
        }
        else
        {
            genericManager.EnemiesKilled++;
        }

        // Update does not touch Enemy here because isHeroMovingToEnemy is false outside the
        // approach; the rewards depend only on the level.
        this.Enemy = null;
        fightHeroProgressManager.AddXp(CurrentEnemyLevel);
        fightHeroProgressManager.AddGold(CurrentEnemyLevel);
        StartCoroutine(ShowUpgradePanel());
    }

    protected override void HeroDies()
    {
        genericManager.SaveMemento();
        PauseManager.StopGame();
        StartCoroutine(HeroDiesShowWindow());
    }

    protected override void Awake()
    {
        base.Awake();
        actionPanel = FindObjectOfType<ActionPanel>();
        upgradePanel = FindObjectOfType<UpgradePanel>();
        xpGainPanel = FindObjectOfType<FightXpGainWindow>();
        fightHeroProgressManager = FindObjectOfType<FightHeroProgressManager>();
        locationManager = FindObjectOfType<LocationManager>();
        genericManager = FindObjectOfType<GenericManager>();
        adManager = FindObjectOfType<AdManager>();
        // Every miss-click reported by the action panel is answered by SuperAbilityOrPanish.
        this.actionPanel.MissClickEvent += SuperAbilityOrPanish;
    }

    protected IEnumerator Start()
    {
        Instantiate(locationManager.GetCurrentLocation().BackgroundPrefab);
        yield return new WaitForSeconds(0.01f);
        var currentLocation = locationManager.GetCurrentLocation();
        // The inspector lists are replaced by the current location's lists.
        enemies = currentLocation.Enemies;
        bosses = currentLocation.Bosses;
        CurrentEnemyLevel = currentLocation.LocationLevel;
        StartCoroutine(MoveHeroToNextEnemy());
    }

    protected override void Update()
    {
        base.Update();

        if (this.isHeroMovingToEnemy)
        {
            // Moves the enemy left by enemyMovingSpeed units per second of frame time.
            this.Enemy.transform.position = new Vector2(this.Enemy.transform.position.x - enemyMovingSpeed * Time.deltaTime, this.Enemy.transform.position.y);
        }
    }

}
