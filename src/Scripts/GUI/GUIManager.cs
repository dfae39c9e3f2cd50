/*
 * Keeps the fight HUD in step with the hero and the current enemy: the combo bar, HP bars, damage
 * ranges, super-ability power, and the level or boss label. Awake subscribes to hero and
 * controller events, and Start draws the hero widgets once. The enemy widgets refresh when the
 * controller reports tap-to-start with true, after EnemyCreated has stored the enemy. Each updater
 * returns early when its widget is not assigned. FormatNumber is static and also shortens the
 * numbers shown by floating texts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GUIManager : MonoBehaviour
{
    [SerializeField]
    private ProgressBar comboBar;
    [SerializeField]
    private ProgressBar heroHpBar;
    [SerializeField]
    private ProgressBar enemyHpBar;
    [SerializeField]
    private UnityEngine.UI.Text levelText;
    [SerializeField]
    private UnityEngine.UI.Text superAbilityPowerText;
    [SerializeField]
    private UnityEngine.UI.Text heroDamageText;
    [SerializeField]
    private UnityEngine.UI.Text enemyDamageText;
    [SerializeField]
    private UnityEngine.UI.Image enemyIconImage;
    [SerializeField]
    private Sprite basicEnemyIcon;
    [SerializeField]
    private Sprite bossEnemyIcon;
    
    private Hero hero;
    private Enemy enemy;
    private BaseGameController gameController;

    /// <summary>
    /// Values below this threshold are printed with plain decimals; values at or above it are
    /// shortened with K or M.
    /// </summary>
    public static int NumberFromTranslateToK = 10000;

    #region Public
    /// <summary>
    /// The loop tries M before K, so the largest unit that fits is used. Examples: 523.46 gives
    /// 523.5 (or 523 without decimals), 12345 gives 12.3K, and 2500000 gives 2.5M. The decimal flag
    /// only affects values below the threshold.
    /// </summary>
    public static string FormatNumber (float value, bool isNumbersAfterDecimalPoint = true)
    {
        if (value < NumberFromTranslateToK)
        {
            return isNumbersAfterDecimalPoint ? value.ToString("F1") : value.ToString("F0");
        }
        else
        {
            string[] units = { "K", "M" };
            for (int i = units.Length; i > 0; i--)
            {
                double found = Math.Pow(1000, i);
                if (value >= found)
                    return (value / found).ToString("0.#") + units[--i];
            }
        }
        return value.ToString("F1");
    }
    #endregion //Public

    #region Private
    void UpdateHeroComboBar()
    {
        if (comboBar == null)
        {
            return;
        }
        comboBar.SetProgress(hero.CurrentSuperAbilityPoints, hero.RequiredPointsToSuperAbility);
    }

    void UpdateHeroHp()
    {
        if (heroHpBar == null)
        {
            return;
        }
        // HP is truncated to int and clamped at 0, so an overkill hit that leaves -15.7 shows an
        // empty bar instead of a negative value.
        heroHpBar.SetProgress(Mathf.Clamp((int)hero.CurrentHp, 0, hero.MaxHp), (int)hero.MaxHp);
    }

    void UpdateEnemyHp()
    {
        if (enemyHpBar == null)
        {
            return;
        }
        enemyHpBar.SetProgress(Mathf.Clamp((int)enemy.CurrentHp, 0, enemy.MaxHp), (int)enemy.MaxHp);
    }

    void UpdateLevelText()
    {
        if (levelText == null || enemyIconImage == null)
        {
            return;
        }
        
        // Bosses, recognised by the Boss tag, show their name and the boss icon; other enemies
        // show the level padded to two digits, so 7 shows as 07.
        if (enemy != null && enemy.tag == "Boss")
        {
            levelText.text = gameController.Enemy.EnemyName;
            enemyIconImage.sprite = bossEnemyIcon;
        }
        else
        {
            levelText.text = string.Format("{0}", gameController.CurrentEnemyLevel.ToString("D2"));
            enemyIconImage.sprite = basicEnemyIcon;
        }
    }

    void UpdateSuperAbilityPowerText()
    {
        if (superAbilityPowerText == null)
        {
            return;
        }
        superAbilityPowerText.text = FormatNumber(hero.SuperAbilityDamage);
    }

    void UpdateHeroDamageText()
    {
        if (heroDamageText == null)
        {
            return;
        }
        heroDamageText.text = string.Format("{0}–{1}", FormatNumber(hero.MinDamage), FormatNumber(hero.MaxDamage));
    }

    void UpdateEnemyDamageText()
    {
        if (enemyDamageText == null)
        {
            return;
        }
        enemyDamageText.text = string.Format("{0}–{1}", FormatNumber(enemy.MinDamage), FormatNumber(enemy.MaxDamage));
    }

    void EnemyCreated(Enemy enemy)
    {
        this.enemy = enemy;
    }

    void OnTapToStart(bool value)
    {
        if (value)
        {
            UpdateLevelText();
            UpdateEnemyHp();
            UpdateEnemyDamageText();
            // Plain assignment replaces any handler the enemy already had, unlike the +=
            // subscriptions on the hero.
            enemy.HpChangedEvent = UpdateEnemyHp;
        }
    }

    void UpdateUIEvent()
    {
        UpdateHeroDamageText();
        UpdateHeroHp();
    }

    void Awake()
    {
        hero = FindObjectOfType<Hero>();
        gameController = FindObjectOfType<BaseGameController>();

        // Both objects must exist in the scene, because the subscriptions below dereference them
        // without checks.
        gameController.TapToStartEvent += OnTapToStart;
        hero.SuperAbilityPointsChangedEvent += UpdateHeroComboBar;
        hero.SuperAbilityPointsChangedEvent += UpdateSuperAbilityPowerText;
        hero.SuperAbilityPowerChangedEvent += UpdateSuperAbilityPowerText;
        hero.HpChangedEvent += UpdateHeroHp;
        hero.HpLevelUpgradeChangedEvent += UpdateHeroHp;
        hero.MinDamageLevelUpgradeChangedEvent += UpdateHeroDamageText;
        hero.MaxDamageLevelUpgradeChangedEvent += UpdateHeroDamageText;
        hero.UpdateUIEvent += UpdateUIEvent;
        gameController.EnemyCreatedEvent += EnemyCreated;
    }

    void Start()
    {
        UpdateHeroDamageText();
        UpdateSuperAbilityPowerText();
        UpdateHeroComboBar();
    }
    #endregion //Private
}
