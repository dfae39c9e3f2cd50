using UnityEngine;
using static SceneKit;

/// <summary>
/// The fight, and the parts it shares with the tutorial: audio, hero, action panel, pool, floating texts, HUD,
/// pause manager, loading panel. The fight adds GameController, the upgrade panel, the results window, the
/// progress/statistic managers and the back-to-camp window.
/// </summary>
public static class FightScene
{
    public static void Build()
    {
        var (canvas, enemies) = BuildBattle(false);
        Fields(Go<GameController>("GameController"), "enemyMovingSpeed", 2f, "bossStage", 3, "enemySpawnParent", enemies);

        var upgrade = Panel("UpgradePanel", canvas, true, 900, 300);
        string[] stats = { "MaxHp", "MinDamage", "MaxDamage", "FullHeal", "ComboDamage" };
        var fields = new object[10];
        for (int i = 0; i < 5; i++)
        {
            fields[2 * i] = char.ToLowerInvariant(stats[i][0]) + stats[i].Substring(1) + "Button";
            fields[2 * i + 1] = Button("Upgrade" + stats[i] + "Button", upgrade.transform);
        }
        Fields(upgrade.AddComponent<UpgradePanel>(), fields);

        // Results window: active at load (its Start hides it); Animator with "Panel_Show" as long as showAnimation.
        var xp = Panel("XpGainWindow", canvas, true, 1000, 800);
        xp.AddComponent<Animator>().runtimeAnimatorController = Controller("XpGainWindow", ("Panel_Show", 0.5f, null));
        xp.AddComponent<AudioSource>().clip = Clip("xp_fill");
        var t = xp.transform;
        Fields(xp.AddComponent<FightXpGainWindow>(), "adButton", Button("ReviveAdButton", t), "menuButton", Button("MenuButton", t),
            "retryButton", Button("RetryButton", t), "shareButton", Button("ShareButton", t), "levelProgressBar", Bar("HeroXpBar", t),
            "heroLevelText", Text("HeroLevelText", t), "earnedGoldText", Text("EarnedGoldText", t),
            "earnedGoldFromQuestText", Inactive(Text("QuestGoldText", t).gameObject), "bestComboText", Text("BestComboText", t),
            "maxLevelText", Text("MaxLevelText", t), "showAnimation", Anim("Panel_Show", 0.5f), "levelUp", Clip("level_up"));

        var progress = Go<FightHeroProgressManager>("FightHeroProgressManager");
        progress.gameObject.AddComponent<FightStatistic>();

        var backWindow = Popup(Panel("BackToCampWindow", canvas, false, 600, 300));
        Fields(Go<BackToCampFromFightWindow>("BackToCampManager", canvas, true), "backToCampWindow", backWindow,
            "noButtons", new[] { Button("BackNoButton", backWindow.transform) }, "yesButton", Button("BackYesButton", backWindow.transform));
    }

    /// <summary>
    /// What the fight and the tutorial share. The hero is made first so that its Start (current stats) runs
    /// before the Starts that read them (GUIManager). Returns the canvas and the enemies' spawn parent.
    /// </summary>
    public static (Transform canvas, Transform enemies) BuildBattle(bool tutorial)
    {
        Prefabs.Ensure();
        Scenes.MainAudio();
        var music = Tagged(Go("BackgroundMusic"), "BackgroundAudio").AddComponent<ChangeBackgroundSound>();
        Fields(music, "minChangeTime", 20f, "maxChangeTime", 40f, "audioClips", new[] { Clip("fight_1"), Clip("fight_2") },
            "bossSong", Clip("boss_song"));

        BuildHero(tutorial);
        var enemies = Go("Enemies").transform;
        Go<PoolUnityObject>("PoolUnityObject");
        var canvas = Ui("Canvas", null, 1920, 1080).transform;

        var panel = Ui("ActionPanel", canvas, 1000, 100);
        var cursor = Ui("ActionPanelCursor", panel.transform, 40, 100).AddComponent<ActionPanelCursor>();
        Fields(panel.AddComponent<ActionPanel>(), "heroActionsContainer", Ui("HeroActions", panel.transform, 1000, 100),
            "enemyActionsContainer", Ui("EnemyActions", panel.transform, 1000, 100),
            "specialActionsContainer", Ui("SpecialActions", panel.transform, 1000, 100), "actionCursor", cursor);
        cursor.transform.SetAsLastSibling();

        Fields(Go<FloatingTextManager>("FloatingTextManager", canvas, true), "prefab", Prefabs.FloatingText);

        var hud = Ui("FightHud", canvas, 1920, 200).transform;
        Fields(hud.gameObject.AddComponent<GUIManager>(), "comboBar", Bar("ComboBar", hud), "heroHpBar", Bar("HeroHpBar", hud),
            "enemyHpBar", Bar("EnemyHpBar", hud), "levelText", Text("EnemyLevelText", hud),
            "superAbilityPowerText", Text("ComboPowerText", hud), "heroDamageText", Text("HeroDamageText", hud),
            "enemyDamageText", Text("EnemyDamageText", hud), "enemyIconImage", Image("EnemyIcon", hud),
            "basicEnemyIcon", Sprite("enemy_icon"), "bossEnemyIcon", Sprite("boss_icon"));

        // No code closes the pause panel (OnApplicationPause only opens it): it is a plain panel.
        Fields(Go<GamePauseManager>("GamePauseManager"), "pausePanel", Popup(Panel("PausePanel", canvas, false)));
        Scenes.LoadingPanel(canvas);
        return (canvas, enemies);
    }

    /// <summary>
    /// The hero: Hero, HeroBehavior (default attack + no own actions; abilities add theirs), BuffManager,
    /// HeroItemSetter (slots; in the tutorial the forced sword and shield, as the camp never loaded the hero's
    /// items), FireComboAttack, run AudioSource; children Model (Animator, AttackAnimationManager, slots, hat,
    /// eyes), TextPos and DefaultStats.
    /// </summary>
    static Hero BuildHero(bool tutorial)
    {
        var go = At(Go("Hero"), -3, 0);
        var hero = Prefabs.MakeCharacter<Hero>(go, ActionOwner.Player, -3);
        var model = go.transform.GetChild(0);
        var stats = Fields(Go<HeroStats>("DefaultStats", go.transform), "hp", 100f, "minDamage", 5f, "maxDamage", 10f,
            "maxSpawnActionsCount", 4, "minActionSpawnTime", 1f, "maxActionSpawnTime", 2f, "spawnActionsCountAtBegin", 2,
            "requiredPointsToSuperAbility", 5, "addPointsPerActive", 1, "comboDamage", 10f, "hpLvlUpgrade", 1,
            "minDamageLvlUpgrade", 1, "maxDamageLvlUpgrade", 1, "comboDamageLvlUpgrade", 1);
        // The hero's own upgrade levels start at 1: with 0, MaxHp = DefaultStats.Hp * (0 + 1) * 1.1 minus the same = 0.
        Fields(hero, "defaultStats", stats, "hpLvlUpgrade", 1, "minDamageLvlUpgrade", 1, "maxDamageLvlUpgrade", 1,
            "comboDamageLvlUpgrade", 1, "isComboPointsAdding", !tutorial);
        Fields(go.AddComponent<HeroBehavior>(), "defaultAction", Prefabs.PlayerAttack, "actions", new Action[0]);
        go.AddComponent<BuffManager>();
        var setter = Fields(go.AddComponent<HeroItemSetter>(), "heroWeaponSlot", Go("WeaponSlot", model),
            "heroShieldSlot", Go("ShieldSlot", model), "heroHat", Go<SpriteRenderer>("Hat", model),
            "heroEyeColor", Go<SpriteRenderer>("Eyes", model));
        if (tutorial)
        {
            Fields(setter, "forceWeapon", Prefabs.FirstWeapons[0], "forceShield", Prefabs.Shields[0]);
        }
        Sounds(Fields(go.AddComponent<FireComboAttack>(), "fireballPrefab", Prefabs.Fireball, "explPrefab", Prefabs.Explosion,
            "spawnPosition", new Vector2(-2, 1), "timeToStopWhenComboAttack", 0.5f));
        go.AddComponent<AudioSource>().clip = Clip("run");
        return hero;
    }
}
