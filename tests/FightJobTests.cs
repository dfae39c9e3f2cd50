/*
 * Drives the game from the player's side, through launches, taps, clicks, keys and waits on the
 * Play helper, and checks each fight job by its visible outcome: text, fills, hp, combo points,
 * time scale, saves and the current scene. Each test starts a fresh Play, reaches its scene with
 * Launch, LaunchAtCamp or ToFight, then alternates inputs with assertions and ends with
 * NoExceptions. Until polls a condition while the game runs. Miss taps where no action is, so the
 * enemy hits or a full combo fires.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test per fight job of the game, driven by the player's input through the scenes.</summary>
public class FightJobTests
{
    [Fact]
    public void TutorialGoesStageByStageFromAttacksToTheComboAndIsSaved()
    {
        var play = new Play().Launch();
        // The tutorial opens with a dialog, so nothing is asserted until its OK button is active.
        play.Until(() => Play.Active("TutorialOkButton") != null);
        var tutorial = Play.Find<TutorialGameController>();
        Assert.Equal("Tap when the cursor is on your attacks.", Play.TextOf("TutorialText"));
        play.Do("click TutorialOkButton");
        Assert.Null(Play.Active("TutorialOkPanel"));
        float heroHp = Play.Hero.CurrentHp;
        // With no combo, a miss costs hp, and the floating text shows the loss to one decimal.
        play.Miss();    // the enemy hits: the red text shows the hp lost
        Assert.Contains((heroHp - Play.Hero.CurrentHp).ToString("F1"), Play.Actives<Text>("FloatingText").Select(t => t.text));
        play.KillEnemy();

        play.StartFight();
        Assert.Equal(TutorialStage.BlockEnemyActions, tutorial.CurrentTutorialStage);
        Assert.Equal("Block the enemy's attacks: 0/10", Play.TextOf("TutorialText"));
        Assert.DoesNotContain(Play.Actions, a => a.ActionOwner == ActionOwner.Player);   // only enemy actions to block
        // Nine blocks only advance the counter in the text; the tenth tap, below, is what switches
        // the stage to WinBlockEnemy.
        for (int i = 1; i < 10; i++)
        {
            play.Tap(a => a is EnemyAttackAction);
            Assert.Equal($"Block the enemy's attacks: {i}/10", Play.TextOf("TutorialText"));
        }
        play.Tap(a => a is EnemyAttackAction);
        Assert.Equal(TutorialStage.WinBlockEnemy, tutorial.CurrentTutorialStage);
        Assert.Equal("Well done! Now defeat the enemy.", Play.TextOf("TutorialText"));
        play.KillEnemy();

        play.StartFight();
        Assert.Equal("Hit attacks in a row to build a combo.", Play.TextOf("TutorialText"));
        // Player taps repeat until the stage leaves GetCombo, and the enemy must keep at least 1
        // hp on every tap so the combo can be reached.
        while (tutorial.CurrentTutorialStage == TutorialStage.GetCombo)
        {
            play.Tap(a => a.ActionOwner == ActionOwner.Player);
            Assert.True(Play.Enemy.CurrentHp >= 1);     // immortal until the combo
        }
        Assert.NotNull(Play.Active("ComboMessage"));
        Assert.Equal("Tap an empty spot to use the combo attack!", Play.TextOf("TutorialText"));
        // With the combo full, a miss fires the combo attack instead of letting the enemy hit, and
        // that ends the tutorial.
        play.Miss();
        Assert.True(tutorial.IsTutorialFinished);
        Assert.NotNull(Play.Active("TutorialFinishedPanel"));
        // Completion is checked in the written save, not only on the controller.
        Assert.True(play.ReadSave().GeneralMemento.IsTutorialCompleted);
        play.Do("click TutorialFinishedButton");
        Assert.Equal("Base", Engine.CurrentSceneName);
        play.NoExceptions();
    }

    [Fact]
    public void EscapeInTheCampOpensTheExitDialogNoClosesItYesQuits()
    {
        var play = new Play().LaunchAtCamp();
        AudioSource sounds = Play.Active("MainAudio").GetComponent<AudioSource>();
        play.Do("key escape");
        Assert.NotNull(Play.Active("ExitDialog"));
        // The open dialog stops time and mutes the main audio; No must restore both.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(sounds.mute);
        play.Do("click ExitNoButton");
        Assert.Null(Play.Active("ExitDialog"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(sounds.mute);
        play.Do("key escape");
        play.Do("click ExitYesButton");
        Assert.True(play.Player.IsOver);
        // Yes ends the player with the time scale set back to 1.
        Assert.Equal(1f, Time.timeScale);
        play.NoExceptions();
    }

    [Fact]
    public void FightRunsToTheEnemyThenAttacksBlocksTakesHitsAndFiresTheCombo()
    {
        // With tap false, the fight is reached but not started, so the cursor stays still until
        // the first tap.
        var play = new Play().LaunchAtCamp().ToFight(tap: false);
        Enemy enemy = Play.Enemy;
        Hero hero = Play.Hero;
        // The hero runs to the enemy, so the enemy still stands at its spawn x within one decimal.
        Assert.Equal(enemy.SpawnPosition.x, enemy.transform.position.x, 1);   // the hero ran up to it
        Assert.False(Play.Cursor.IsMoving);
        play.Do("tap");
        Assert.True(Play.Cursor.IsMoving);

        // A tap on a hero action attacks: damage, floating text, a combo point.
        float hp = enemy.CurrentHp;
        play.Tap(a => a.ActionOwner == ActionOwner.Player);
        float dealt = hp - enemy.CurrentHp;
        Assert.InRange(dealt, hero.MinDamage, hero.MaxDamage);
        Assert.Contains(dealt.ToString("F1"), Play.Actives<Text>("FloatingText").Select(t => t.text));
        Assert.Equal(1, hero.CurrentSuperAbilityPoints);
        play.Do("wait 3");
        // Worked through with the one point gained above: 1 + 2 * 1 / 20 = 1.1.
        Assert.Equal(1f + 2f / 20, Play.Panel.CursorSpeedMultiplayer, 3);   // the cursor speeds up with the combo, to 3 at 20 points
        // The hp bar fills from whole hp values: with 73.4 of 80 hp it reads 73 / 80.
        Assert.Equal((int)enemy.CurrentHp / (float)(int)enemy.MaxHp, Play.Fill("EnemyHpBar"), 3);

        // A tap on an enemy attack blocks it: no damage, a combo point.
        var blocked = play.Aim(a => a is EnemyAttackAction);
        float heroHp = hero.CurrentHp;
        int points = hero.CurrentSuperAbilityPoints;
        play.Do("tap");
        Assert.Equal(heroHp, hero.CurrentHp);
        Assert.Equal(points + 1, hero.CurrentSuperAbilityPoints);
        play.Do("wait 0.5");
        Assert.False(blocked.gameObject.activeSelf);
        // The combo bar divides by 5, so two points read 0.4.
        Assert.Equal((points + 1) / 5f, Play.Fill("ComboBar"), 3);

        // A tap on nothing, without a full combo: the enemy hits and the combo is lost.
        play.Do("wait 0.3");
        heroHp = hero.CurrentHp;
        play.Miss();
        Assert.InRange(heroHp - hero.CurrentHp, enemy.MinDamage, enemy.MaxDamage);
        Assert.Contains((heroHp - hero.CurrentHp).ToString("F1"), Play.Actives<Text>("FloatingText").Select(t => t.text));
        Assert.Equal(0, hero.CurrentSuperAbilityPoints);

        // An enemy action that reaches the left end hits the hero.
        heroHp = hero.CurrentHp;
        // Waits, bounded by 15, for an enemy action to reach the left end without a tap.
        play.Until(() => hero.CurrentHp < heroHp, 15);
        Assert.InRange(heroHp - hero.CurrentHp, enemy.MinDamage, enemy.MaxDamage);
        play.Do("wait 0.6");
        Assert.Equal((int)hero.CurrentHp / (float)(int)hero.MaxHp, Play.Fill("HeroHpBar"), 3);

        // With the combo full (blocks fill it and leave the enemy alive), a tap on nothing fires the combo attack.
        while (hero.CurrentSuperAbilityPoints < hero.RequiredPointsToSuperAbility)
        {
            // Blocks add combo points without hurting the enemy, so it lives until the combo
            // fires.
            play.Tap(a => a.ActionOwner == ActionOwner.Enemy);
        }
        float combo = hero.SuperAbilityDamage;
        Assert.Equal(combo.ToString("F1"), Play.TextOf("ComboPowerText"));
        hp = enemy.CurrentHp;
        play.Miss();
        // The combo pauses the game first; its damage lands within the following 0.6 s.
        Assert.True(Play.Game.IsGamePaused);
        play.Do("wait 0.6");
        Assert.Equal(combo, hp - enemy.CurrentHp, 3);
        Assert.Equal(0, hero.CurrentSuperAbilityPoints);
        play.NoExceptions();
    }

    [Fact]
    public void KilledEnemiesGiveXpAndGoldTheChosenUpgradeAppliesAndEveryThirdEnemyIsABoss()
    {
        var play = new Play().LaunchAtCamp().ToFight();
        var progress = Play.Find<FightHeroProgressManager>();
        Hero hero = Play.Hero;
        float firstHp = Play.Enemy.MaxHp;
        play.KillEnemy();
        // After the kill the progress manager holds the xp and gold of this fight.
        Assert.Equal(62.5f, progress.GainedXp, 3);    // 1000 / 10 * (10 + 1 - 1) / (15 + 1)
        Assert.Equal(1f, progress.GainedGold);
        play.Until(() => Play.Active("UpgradePanel") != null, 3);
        // The upgrade panel pauses the game until a choice is made.
        Assert.True(Play.Game.IsGamePaused);

        play.Do("click UpgradeMaxHpButton");
        Assert.Null(Play.Active("UpgradePanel"));
        // 290 is the rule tests' hp formula at upgrade level 2: 100 * 3 * 1.3 - 110 + 110 - 100.
        Assert.Equal(290f, hero.MaxHp, 3);
        play.StartFight();
        // The level text shows the enemy level with two digits.
        Assert.Equal(2, Play.Game.CurrentEnemyLevel);
        Assert.Equal("02", Play.TextOf("EnemyLevelText"));
        Assert.True(Play.Enemy.MaxHp > firstHp);
        play.KillEnemy();
        play.Until(() => Play.Active("UpgradePanel") != null, 3);
        float min = hero.MinDamage;
        play.Do("click UpgradeMinDamageButton");
        Assert.True(hero.MinDamage > min);

        // Every third enemy is a boss, so here its name replaces the level text and the boss track
        // plays.
        play.Until(() => Play.Game.IsTapToStart);
        Assert.True(Play.Enemy.IsBoss);
        Assert.Equal(Play.Enemy.EnemyName, Play.TextOf("EnemyLevelText"));
        Assert.Equal("boss_song", Play.Active("BackgroundMusic").GetComponent<AudioSource>().clip.name);

        // a hero more than ten levels above the enemy gains no xp from it, and loses none
        float xp = progress.GainedXp;
        // At hero level 20 the enemy is more than ten levels below, so AddXp(1) adds nothing and
        // takes nothing.
        Play.Find<HeroUpgradeManager>().CurrentHeroLevel = 20;
        progress.AddXp(1);
        Assert.Equal(xp, progress.GainedXp);
        play.NoExceptions();
    }

    [Fact]
    public void AbilitiesBoughtInTheCampActInTheFight()
    {
        // 300 gold pays for the three abilities bought below.
        var play = new Play().LaunchAtCamp(gold: 300);
        play.Do("click AbilitiesButton");
        foreach (string ability in new[] { "ability_critical_strike", "ability_heal", "ability_giant_strength" })
        {
            play.Do("click " + ability);
            play.Do("click AbilityBuyButton");
        }
        play.Do("click AbilitiesCloseButton");
        play.ToFight();
        Hero hero = Play.Hero;
        // Default min damage 8.5 plus the 0.005 max hp share of giant strength.
        Assert.Equal(8.5f + hero.MaxHp * 0.005f, hero.MinDamage, 3);   // giant strength

        Enemy enemy = Play.Enemy;
        // Bonus actions appear at random, so the test waits for one before tapping it.
        play.Until(() => Play.Actions.Any(a => a is CriticalStrikeAction));
        float hp = enemy.CurrentHp;
        play.Tap(a => a is CriticalStrikeAction);
        // A critical strike deals 1.6 times a normal hit.
        Assert.InRange(hp - enemy.CurrentHp, hero.MinDamage * 1.6f, hero.MaxDamage * 1.6f);

        // Losing more than 30 hp, above the 0.2 share of the default 140 max hp, keeps the heal
        // below full hp, so the whole 0.2 share shows.
        while (hero.MaxHp - hero.CurrentHp < 30)
        {
            play.Miss();
        }
        play.Until(() => Play.Actions.Any(a => a is HealAction));
        play.Aim(a => a is HealAction);
        hp = hero.CurrentHp;
        play.Do("tap");
        Assert.Equal(hero.MaxHp * 0.2f, hero.CurrentHp - hp, 3);
        play.NoExceptions();
    }

    [Fact]
    public void ShieldAndBossSpecialAnswerTapsAndLeaveThePanelAtTheEnd()
    {
        var play = new Play().LaunchAtCamp().ToFight();
        Hero hero = Play.Hero;
        // Aim places the cursor on a shield; its first child's sprite counts the taps it still
        // needs.
        var shield = play.Aim(a => a is EnemyShieldAction);
        Image image = shield.transform.GetChild(0).GetComponent<Image>();
        Assert.Equal("shield_tap_3", image.sprite.name);
        float hp = hero.CurrentHp;
        int points = hero.CurrentSuperAbilityPoints;
        // A tap on a shield costs no hp and gives no combo point; it only lowers the count from 3
        // to 2.
        play.Do("tap");
        Assert.Equal(hp, hero.CurrentHp);
        Assert.Equal(points, hero.CurrentSuperAbilityPoints);
        Assert.Equal("shield_tap_2", image.sprite.name);
        // Let through, it hits the hero at the left end and leaves the panel.
        play.Until(() => !shield.gameObject.activeSelf);
        Assert.True(hero.CurrentHp < hp);

        // On to the boss (every third enemy): Antonidas.
        for (int i = 0; i < 2; i++)
        {
            play.ToNextEnemy();
        }
        Assert.Equal("Antonidas", Play.Enemy.EnemyName);
        var special = play.Aim(a => a is AntonidasSpecialAttack);
        // A tap on the special spawns exactly one enemy attack and the special stays on the panel.
        int attacks = Play.Actions.Count(a => a is EnemyAttackAction);
        play.Do("tap");
        Assert.Equal(attacks + 1, Play.Actions.Count(a => a is EnemyAttackAction));
        Assert.Contains(special, Play.Actions);
        // Let through, it leaves the panel, and a second special comes in the same fight.
        play.Until(() => !special.gameObject.activeSelf);
        // Waits, bounded by 30, for another special in the same fight.
        play.Until(() => Play.Actions.Any(a => a is AntonidasSpecialAttack), 30);
        play.NoExceptions();
    }

    [Fact]
    public void DefeatShowsTheResultsTheAdRevivesOnceAndMenuSavesTheGains()
    {
        // Starting with 10 gold makes the saved total below 11 after the single kill's 1 gold.
        var play = new Play().LaunchAtCamp(gold: 10).ToFight();
        Hero hero = Play.Hero;
        // Dying to the second enemy makes the max level 2.
        play.ToNextEnemy();
        play.Die();
        play.Until(() => Play.Active("XpGainWindow") != null, 2);
        Assert.Equal("Hero level - 1", Play.TextOf("HeroLevelText"));
        Assert.Equal("+1", Play.TextOf("EarnedGoldText"));
        Assert.Equal("Best combo: " + Play.Find<FightStatistic>().MaxComboPoints, Play.TextOf("BestComboText"));
        Assert.Equal("Max level: 2", Play.TextOf("MaxLevelText"));
        play.Do("wait 3");
        Assert.Equal(62f / 1000, Play.Fill("HeroXpBar"), 3);   // (int)62.5 xp of 1000

        // The ad revive closes the results and restores full hp; the cursor moves again within
        // about 1.1 s.
        play.Do("click ReviveAdButton");
        play.Do("wait 0.1");
        Assert.Null(Play.Active("XpGainWindow"));
        Assert.Equal(hero.MaxHp, hero.CurrentHp);
        play.Do("wait 1.1");
        Assert.True(Play.Cursor.IsMoving);
        play.Die();
        play.Until(() => Play.Active("XpGainWindow") != null, 2);
        // The revive button is no longer interactable on the second results window.
        Assert.False(Play.Active("ReviveAdButton").GetComponent<Button>().interactable);

        play.Do("wait 1");
        // The rule tests show the menu button is ignored while the results window is showing,
        // hence the wait before the click.
        play.Do("click MenuButton");
        Assert.Equal("Base", Engine.CurrentSceneName);
        var saved = play.ReadSave().HeroUpgradeManagerMemento;
        // 10 starting gold + 1 earned = 11, saved before the camp shows it.
        Assert.Equal(11f, saved.GoldCount);
        Assert.Equal(62.5f, saved.HeroXp, 3);
        play.Do("wait 0.1");
        Assert.Equal("11", Play.TextOf("GoldText"));
        play.NoExceptions();
    }

    [Fact]
    public void EscapeInTheFightOpensBackToCampNoResumesYesGoesToCampAndTheBackgroundShowsThePause()
    {
        var play = new Play().LaunchAtCamp().ToFight();
        AudioSource sounds = Play.Active("MainAudio").GetComponent<AudioSource>();
        play.Do("key escape");
        Assert.NotNull(Play.Active("BackToCampWindow"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(sounds.mute);
        // The tuple is compared as a whole after the tap to prove nothing changed.
        var before = (Play.Hero.CurrentHp, Play.Enemy.CurrentHp, Play.Hero.CurrentSuperAbilityPoints);
        play.Do("tap");                                             // the stopped fight takes no taps
        Assert.Equal(before, (Play.Hero.CurrentHp, Play.Enemy.CurrentHp, Play.Hero.CurrentSuperAbilityPoints));
        float x = Play.Cursor.GetCurrentCursorPosition();
        play.Do("wait 1");
        Assert.Equal(x, Play.Cursor.GetCurrentCursorPosition());   // time stands still
        play.Do("click BackNoButton");
        Assert.Null(Play.Active("BackToCampWindow"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(sounds.mute);

        // The pause command shows the pause panel with time stopped; resume clears it before
        // Escape is tried again.
        play.Do("pause");
        Assert.NotNull(Play.Active("PausePanel"));
        Assert.Equal(0f, Time.timeScale);
        play.Do("resume");
        play.Do("key escape");
        play.Do("click BackYesButton");
        Assert.Equal("Base", Engine.CurrentSceneName);
        // Going to camp from the window also resets the time scale to 1.
        Assert.Equal(1f, Time.timeScale);
        play.NoExceptions();
    }

    [Fact]
    public void SceneButtonsShowTheLoadingPanelAndTheFightMusicChangesTrack()
    {
        var play = new Play().LaunchAtCamp();
        Assert.True(Play.Active("BackgroundMusic").GetComponent<AudioSource>().isPlaying);
        play.Do("click StartButton");
        // The location panel must play Window_Show before its start button is pressed.
        Assert.True(Play.Active("LocationPanel").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Window_Show"));
        Play.Active("LocationStartButton").GetComponent<Button>().Press();
        // The loading panel is fully visible during the switch and hidden again once the fight
        // scene is loaded.
        Assert.Equal(1f, Play.Find<LoadingPanel>().GetComponent<CanvasGroup>().alpha);
        play.Do("wait 0.1");
        Assert.Equal("Fight", Engine.CurrentSceneName);
        Assert.Equal(0f, Play.Find<LoadingPanel>().GetComponent<CanvasGroup>().alpha);

        AudioSource music = Play.Active("BackgroundMusic").GetComponent<AudioSource>();
        AudioClip first = music.clip;
        Assert.True(music.isPlaying);
        Assert.StartsWith("fight_", first.name);
        // The first fight track holds for at least 19 s; Until then waits, bounded by 100, for the
        // next clip, which must also play.
        play.Do("wait 19");
        Assert.Same(first, music.clip);
        play.Until(() => music.clip != first, 100);
        Assert.True(music.isPlaying);
        play.NoExceptions();
    }
}
