using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the fight jobs rest on. Most place actions on a quiet panel (Play.Quiet) to reach each branch.</summary>
public class FightRuleTests
{
    [Fact]
    public void HeroAndEnemyStatsGrowWithUpgradeLevelsEnemyLevelAndBosses()
    {
        new Play().LaunchAtCamp().ToFight(tap: false);
        Hero hero = Play.Hero;
        Enemy goblin = Play.Enemy;
        // Hero defaults 100 hp, 5-10 damage, upgrade levels 1; sword 2-4 damage, shield 10 hp.
        Assert.Equal(140f, hero.MaxHp, 3);
        Assert.Equal(8.5f, hero.MinDamage, 3);
        Assert.Equal(25.5f, hero.MaxDamage, 3);
        hero.HpLevelUpgrade = 3;            // 100 * 4 * 1.4 - 100 * 1 * 1.1 + 110 - 100
        Assert.Equal(460f, hero.MaxHp, 3);
        Assert.Equal(460f, hero.CurrentHp, 3);   // the gain heals
        hero.MinDamageLevelUpgrade = 2;     // 5 * 3 * 1.3 - 5 * 1.1 + 7 - 5
        hero.MaxDamageLevelUpgrade = 2;     // 10 * 3 * 1.3 - 10 * 1.1 + 14 - 10 + min damage
        // Min damage is 19.5 - 5.5 + 2 = 16, and max damage is 39 - 11 + 4 + 16 = 48.
        Assert.Equal(16f, hero.MinDamage, 3);
        Assert.Equal(48f, hero.MaxDamage, 3);
        hero.CurrentStats.BossDamageMultiplayer = 2;
        Assert.Equal(16f, hero.MinDamage, 3);
        // The boss multiplier only applies once the enemy carries the Boss tag.
        goblin.tag = "Boss";
        Assert.Equal(32f, hero.MinDamage, 3);
        Assert.Equal(96f, hero.MaxDamage, 3);   // (48 - 16) * 2 + the min, doubled once

        // Goblin: 40 hp, 3-7 damage at level 1; from level 10 its hp grows twice as fast.
        Assert.Equal(80f, goblin.MaxHp, 3);
        Assert.Equal(3f, goblin.MinDamage, 3);
        Assert.Equal(7f, goblin.MaxDamage, 3);
        Play.SetEnemyLevel(12);
        // At level 12, hp is 40 + 960 = 1000, min damage is 75.6 and max damage is 176.4.
        Assert.Equal(40f + 40 * 12 * 2, goblin.MaxHp, 3);
        Assert.Equal(3f * 12 * 2.1f, goblin.MinDamage, 3);
        Assert.Equal(7f * 12 * 2.1f, goblin.MaxDamage, 3);
    }

    [Fact]
    public void HeroResistsItsShareOfDamageNeverMoreAndKeepsTheComboWhenNothingGetsThrough()
    {
        new Play().LaunchAtCamp().ToFight(tap: false);
        Hero hero = Play.Hero;
        hero.AddSuperAbilityPoints(3);
        hero.CurrentStats.DamageResist = 0.25f;
        // A 0.25 resist takes 10 down to 7.5, leaving 140 - 7.5 = 132.5. Any damage that gets
        // through clears the combo.
        Assert.Equal(7.5f, hero.MakeDamage(10), 3);
        Assert.Equal(132.5f, hero.CurrentHp, 3);
        Assert.Equal(0, hero.CurrentSuperAbilityPoints);

        hero.AddSuperAbilityPoints(3);
        // A resist above 1 gives zero damage, not a heal, and the combo points stay.
        hero.CurrentStats.DamageResist = 1.5f;
        Assert.Equal(0f, hero.MakeDamage(10));
        Assert.Equal(132.5f, hero.CurrentHp, 3);
        Assert.Equal(3, hero.CurrentSuperAbilityPoints);
    }

    [Fact]
    public void FinishedActionsGoBackToThePoolAndComeBackReset()
    {
        var play = new Play().LaunchAtCamp().ToFight();
        play.Quiet();
        // The name count includes pooled, inactive objects, so it measures objects that exist, not
        // actions on the panel.
        int Count() => Engine.AllGameObjects().Count(o => o.name == "PlayerAttack");
        Assert.Equal(2, Count());            // the two opening attacks, now pooled
        var spawned = new[] { play.Spawn(Prefabs.PlayerAttack), play.Spawn(Prefabs.PlayerAttack) };
        Assert.Equal(2, Count());
        play.Spawn(Prefabs.PlayerAttack);
        // The first two spawns reuse the pooled pair. Only the third spawn creates a new object.
        Assert.Equal(3, Count());            // pool empty: a new one

        var attack = play.Spawn(Prefabs.EnemyAttack);
        play.Hit(attack);                    // blocked: finished
        play.Do("wait 0.3");
        Assert.False(attack.gameObject.activeSelf);
        Assert.Same(attack, play.Spawn(Prefabs.EnemyAttack));
        Assert.True(attack.gameObject.activeSelf);
        Assert.False(attack.IsAnimationPlaying());
        float hp = Play.Hero.CurrentHp;
        play.Until(() => Play.Hero.CurrentHp < hp);   // and it hits again when it reaches the end
        // The reused action moves again from a reset state and still hits once its position
        // reaches 0 or below.
        Assert.True(attack.GetCurrentPosition() <= 0);
        play.NoExceptions();
    }

    [Fact]
    public void ATapTakesTheFirstReadyActionUnderTheCursorRectElseItIsAMiss()
    {
        var play = new Play().LaunchAtCamp().ToFight();
        play.Quiet();
        Hero hero = Play.Hero;
        Enemy enemy = Play.Enemy;
        var cursor = (RectTransform)Play.Cursor.transform;
        cursor.anchoredPosition = new Vector2(500, 0);
        Rect rect = Play.Cursor.GetCursorRect();   // 1.5 widths wide, centred on x
        // Width 60 is 1.5 widths of 40, and x is 500 - 30 = 470, so the rect spans 470 to 530.
        Assert.Equal((470f, 60f, 100f), (rect.x, rect.width, rect.height));

        var attack = play.Spawn(Prefabs.PlayerAttack);
        // This action starts at 531, past the right edge at 530, so nothing is under the cursor.
        attack.RectTransform.anchoredPosition = new Vector2(531, 0);   // just right of the cursor
        float heroHp = hero.CurrentHp, enemyHp = enemy.CurrentHp;
        play.Do("tap");
        Assert.True(hero.CurrentHp < heroHp);       // a miss: the enemy hits
        Assert.Equal(enemyHp, enemy.CurrentHp);
        // Here the action ends at 475, which is inside the 470 to 530 span, so the tap finds it.
        attack.RectTransform.anchoredPosition = new Vector2(475 - attack.GetWidth(), 0);   // ends just inside its left side
        play.Do("tap");
        Assert.True(enemy.CurrentHp < enemyHp);

        // Hero actions go first; an enemy action under the cursor waits for the next tap.
        var enemyAttack = play.Spawn(Prefabs.EnemyAttack);
        attack = play.Spawn(Prefabs.PlayerAttack);
        attack.RectTransform.anchoredPosition = new Vector2(enemyAttack.GetCurrentPosition(), 0);
        // A hero attack and an enemy attack sit at the same spot. The tap takes the hero attack
        // and leaves the enemy one.
        play.Hit(enemyAttack);
        Assert.Contains(enemyAttack, Play.Actions);
        Assert.True(attack.IsAnimationPlaying());
        heroHp = hero.CurrentHp;
        play.Hit(enemyAttack);
        Assert.True(enemyAttack.IsAnimationPlaying());   // blocked: hiding
        Assert.Equal(heroHp, hero.CurrentHp);

        // An action still showing is not there yet: the tap is a miss.
        var showing = play.SpawnShowing(Prefabs.PlayerAttack);
        play.Hit(showing);
        Assert.True(hero.CurrentHp < heroHp);

        // While the game is stopped, taps do nothing.
        Play.Game.PauseManager.StopGame();
        play.Do("wait 0.3");
        heroHp = hero.CurrentHp;
        play.Hit(showing);
        Assert.Equal(heroHp, hero.CurrentHp);
        Assert.Contains(showing, Play.Actions);
        play.NoExceptions();
    }

    [Fact]
    public void EachPossibleActionIsDrawnAlikeWhateverItsPlaceInTheList()
    {
        var play = new Play().LaunchWith("berserk_strike", "charge", "critical_strike").ToFight();
        play.Quiet();
        var drawn = new[] { "berserk_strike", "charge", "critical_strike" }.ToDictionary(id => id, id => 0);
        for (int i = 0; i < 3000; i++)
        {
            Play.Hero.CharacterBehaviour.TryToCreateBonusAction();
            foreach (string id in drawn.Keys.ToList())
            {
                drawn[id] += Play.Panel.GetActionsCountById(id);
            }
            // Hero actions are cleared each round, so the panel count reflects one try only.
            Play.Panel.DestroyAllActionsByOwner(ActionOwner.Player);
        }
        // each of the three, at 0.3 a try, comes (1 - 0.7^3) / 3 of the time, about 657; the rest are default attacks
        Assert.All(drawn.Values, count => Assert.InRange(count, 600, 715));
        play.NoExceptions();
    }

    [Fact]
    public void ComboAttackFreezesTheFightThenDealsItsDamageAndPushesEnemyActionsBack()
    {
        var play = new Play().LaunchAtCamp().ToFight();
        play.Quiet();
        Hero hero = Play.Hero;
        Enemy enemy = Play.Enemy;
        var attack = play.Spawn(Prefabs.EnemyAttack);
        hero.AddSuperAbilityPoints(5);
        Assert.Equal(65f, hero.SuperAbilityDamage, 3);    // 10 * 5 * 2 * 1.2 - 10 * 5 * 1 * 1.1
        hero.ComboDamageLvlUpgrade = 2;
        Assert.Equal(140f, hero.SuperAbilityDamage, 3);   // 10 * 5 * 3 * 1.3 - 55
        hero.ComboDamageLvlUpgrade = 1;

        float x = attack.GetCurrentPosition(), hp = enemy.CurrentHp;
        play.HitNothing();
        Assert.True(Play.Game.IsGamePaused);
        Assert.Equal(0, hero.CurrentSuperAbilityPoints);
        // The combo lasts 0.5 s. At 0.4 s nothing has landed and the enemy attack has not moved.
        // By 0.55 s the damage is in and the game runs again.
        play.Do("wait 0.4");
        Assert.Equal(hp, enemy.CurrentHp);
        Assert.Equal(x, attack.GetCurrentPosition(), 1);
        play.Do("wait 0.15");
        Assert.Equal(hp - 65, enemy.CurrentHp, 3);
        Assert.False(Play.Game.IsGamePaused);
        play.Do("wait 0.3");
        // Once the combo ends, the enemy attack is pushed more than 20 px back.
        Assert.True(attack.GetCurrentPosition() > x + 20);
        play.NoExceptions();
    }

    [Fact]
    public void HeroStrikesDealWhatTheirCodeSays()
    {
        var play = new Play().LaunchAtCamp().ToFight();
        play.Quiet();
        Hero hero = Play.Hero;
        Enemy enemy = Play.Enemy;
        float min = hero.MinDamage, max = hero.MaxDamage, maxHp = hero.MaxHp;
        Assert.Equal(maxHp * 0.05f, play.DamageOf("giant_punch"), 3);
        Assert.Equal(max * 2, play.DamageOf("gorehowl"), 3);
        Assert.Equal(min * 1.3f, play.DamageOf("shield_bash"), 3);
        Assert.True(enemy.IsStunned);
        play.Do("wait 0.5");
        Assert.False(enemy.IsStunned);

        int points = hero.CurrentSuperAbilityPoints;
        // The charge damage counts one more point than before the tap, and the tap ends two points
        // up.
        Assert.Equal(13f * (points + 1) * 0.15f, play.DamageOf("charge"), 3);   // combo damage is 13 a point
        Assert.Equal(points + 2, hero.CurrentSuperAbilityPoints);

        // Poison strike: min damage now, and 0.7 max damage in three ticks, a second apart.
        Assert.Equal(min + max * 0.7f / 3, play.DamageOf("poison_strike"), 3);
        float hp = enemy.CurrentHp;
        play.Do("wait 2.1");
        Assert.Equal(max * 0.7f * 2 / 3, hp - enemy.CurrentHp, 3);

        hero.CurrentStats.MaxDamageMultiplayer = 0;   // from here a hit's random damage is the min damage
        Assert.Equal(min * 1.6f, play.DamageOf("critical_strike"), 3);
        Assert.Equal(min, play.DamageOf("berserk_strike"), 3);
        hero.MakeDamage(maxHp / 2);
        // At half hp, berserk strike deals min * 1.55.
        Assert.Equal(min * (0.5f * 1.1f + 1), play.DamageOf("berserk_strike"), 3);

        // Gorehowl heals 0.4 max hp when its blow kills.
        hero.CalculateCurrentStats();
        hp = hero.CurrentHp;
        var gorehowl = play.Spawn("gorehowl");
        // The enemy is left with 10 hp, so the gorehowl blow of twice the max damage kills it.
        enemy.MakeDamage(enemy.CurrentHp - 10);
        play.Hit(gorehowl);
        Assert.Equal(hp + maxHp * 0.4f, hero.CurrentHp, 3);
        Assert.True(enemy.IsDead);
        play.NoExceptions();
    }

    [Fact]
    public void APoisonTickThatKillsStillFinishesTheTap()
    {
        var play = new Play().LaunchAtCamp().ToFight();
        foreach (string poison in new[] { "poison_strike", "poison_attack" })
        {
            play.Quiet();
            Enemy enemy = Play.Enemy;
            var action = play.Spawn(poison);
            enemy.MakeDamage(enemy.CurrentHp - 1.05f);   // the first tick kills
            int points = Play.Hero.CurrentSuperAbilityPoints;
            play.Hit(action);
            Assert.True(enemy.IsDead);
            // Although the enemy died during the tap, the tap still gives its combo point and the
            // action still leaves the panel.
            Assert.Equal(points + 1, Play.Hero.CurrentSuperAbilityPoints);
            play.Do("wait 0.3");
            Assert.False(action.gameObject.activeSelf);
            play.NoExceptions();
            play.ToNextEnemy();
        }

        // the combo stops the fight: a tick during it kills nobody, then the combo kills and the fight stays stopped
        play.Quiet();
        Enemy comboTarget = Play.Enemy;
        play.Hit(play.Spawn("poison_strike"));
        comboTarget.MakeDamage(comboTarget.CurrentHp - 1.05f);
        // 0.7 s after the first tick the next one is 0.3 s away, which falls inside the 0.5 s
        // combo started next.
        play.Do("wait 0.7");
        Play.Hero.AddSuperAbilityPoints(Play.Hero.RequiredPointsToSuperAbility);
        play.HitNothing();                                  // the combo: 0.5 s, the next tick falls inside it
        play.Do("wait 1");
        Assert.True(comboTarget.IsDead);
        Assert.True(Play.Game.IsGamePaused);
        play.NoExceptions();
        play.ToNextEnemy();

        // once the hero is dead the fight has stopped: a poison still on the enemy kills nobody
        play.Quiet();
        Enemy poisoned = Play.Enemy;
        play.Hit(play.Spawn("poison_strike"));
        // The hero dies before the poison could kill. Afterwards no upgrade panel may appear,
        // since no kill happened.
        Play.Hero.MakeDamage(10000);
        poisoned.MakeDamage(poisoned.CurrentHp - 1.05f);
        play.Do("wait 3");
        Assert.False(poisoned.IsDead);
        Assert.Null(Play.Active("UpgradePanel"));
        play.NoExceptions();
    }

    [Fact]
    public void ChanceAttacksHitForTheMinAndOnlySometimesAddTheirEffect()
    {
        var play = new Play().LaunchAtCamp().ToFight();
        play.Quiet();
        Hero hero = Play.Hero;
        Enemy enemy = Play.Enemy;
        hero.CurrentStats.MaxDamageMultiplayer = 0;   // a hit's random damage is the min damage
        float min = hero.MinDamage;
        int points = 0, heroActions = 0;
        float hp = 0, dealt = 0;
        int HeroActions() => Play.Actions.Count(a => a.ActionOwner == ActionOwner.Player && a.gameObject.activeSelf);

        // Hits the attack until its effect shows (asserting each hit's damage); fails if it never does.
        void Sometimes(string ability, System.Func<bool> effect, float damage = 0)
        {
            for (int i = 0; i < 60; i++)
            {
                // The wait for the stun to end lets each try show a fresh stun.
                play.Until(() => !enemy.IsStunned);
                // Each try starts at 50 hp, so a heal shows below max hp and the enemy's hits do
                // not end the run.
                hero.MakeDamage(hero.CurrentHp - 50);
                points = hero.CurrentSuperAbilityPoints;
                heroActions = HeroActions();
                hp = hero.CurrentHp;
                dealt = play.DamageOf(ability);
                bool seen = effect();
                Assert.Equal(seen && damage > 0 ? damage : min, dealt, 3);
                if (seen)
                {
                    play.Quiet();
                    return;
                }
                // A try without the effect still gives one combo point and changes no hp.
                Assert.Equal(points + 1, hero.CurrentSuperAbilityPoints);
                Assert.Equal(hp, hero.CurrentHp);
            }
            Assert.Fail(ability + " never showed its effect");
        }

        Sometimes("critical_attack", () => dealt > min + 0.1f, min * 1.6f);
        Sometimes("heal_attack", () => hero.CurrentHp > hp);
        Assert.Equal(hp + hero.MaxHp * 0.02f, hero.CurrentHp, 3);
        Sometimes("perfect_attack", () => hero.CurrentSuperAbilityPoints > points + 1);
        Assert.Equal(points + 2, hero.CurrentSuperAbilityPoints);
        Sometimes("stun_attack", () => enemy.IsStunned);
        Sometimes("lucky_attack", () => HeroActions() > heroActions + 1);

        // Poison attack always poisons: 0.05 min damage a tick, three ticks.
        Assert.Equal(min * 1.05f, play.DamageOf("poison_attack"), 3);
        float enemyHp = enemy.CurrentHp;
        play.Do("wait 2.1");
        Assert.Equal(min * 0.1f, enemyHp - enemy.CurrentHp, 3);
        play.NoExceptions();
    }

    [Fact]
    public void SpellsHealAndAddBuffsThatStackExpireAndGoAsTheirCodeSays()
    {
        var play = new Play().LaunchAtCamp().ToFight();
        play.Quiet();
        Hero hero = Play.Hero;
        Enemy enemy = Play.Enemy;
        var buffs = hero.BuffManager.Buffs;
        float maxHp = hero.MaxHp;
        hero.MakeDamage(100);
        play.Hit(play.Spawn("heal"));
        // 140 - 100 leaves 40, and the heal adds 28.
        Assert.Equal(40 + maxHp * 0.2f, hero.CurrentHp, 3);

        // Healing shield: heals 0.1 max hp and blocks the next hit; a second one replaces the first.
        play.Hit(play.Spawn("healing_shield"));
        play.Hit(play.Spawn("healing_shield"));
        // Each shield heals 14, so 40 + 28 + 14 + 14 = 96.
        float hp = 40 + maxHp * 0.4f;
        Assert.Equal(hp, hero.CurrentHp, 3);
        Assert.IsType<ShieldBuff>(Assert.Single(buffs));
        Assert.Equal(1f, hero.CurrentStats.DamageResist);
        play.HitNothing();                     // the enemy hits: the shield takes it and goes
        Assert.Equal(hp, hero.CurrentHp, 3);
        Assert.Equal(0f, hero.CurrentStats.DamageResist);
        play.Do("wait 0.1");
        Assert.Empty(buffs);
        play.HitNothing();
        Assert.True(hero.CurrentHp < hp);

        // Damaging shield (same buff id: it replaces a healing shield) hits the enemy for 2 min damage after 3 to 8 s.
        play.Hit(play.Spawn("healing_shield"));
        play.Hit(play.Spawn("damaging_shield"));
        Assert.IsType<DamageShieldBuff>(Assert.Single(buffs));
        Assert.Equal(1f, hero.CurrentStats.DamageResist);
        float enemyHp = enemy.CurrentHp;
        play.Do("wait 2.9");
        Assert.Equal(enemyHp, enemy.CurrentHp);
        // The hit must come between 2.9 s and 8.1 s after the shield.
        play.Until(() => enemy.CurrentHp < enemyHp, 5.2f);
        Assert.Equal(hero.MinDamage * 2, enemyHp - enemy.CurrentHp, 3);
        play.Do("wait 0.1");
        Assert.Empty(buffs);
        Assert.Equal(0f, hero.CurrentStats.DamageResist);

        // Vampire look: stuns the enemy and, for a second, the default attack heals 0.02 max hp.
        play.Hit(play.Spawn("vampire_look"));
        Assert.True(enemy.IsStunned);
        Assert.IsType<HealAttacksBuff>(Assert.Single(buffs));
        hp = hero.CurrentHp;
        play.Hit(play.Spawn(Prefabs.PlayerAttack));
        Assert.Equal(hp + maxHp * 0.02f, hero.CurrentHp, 3);
        // The healing buff is gone after 0.8 s more, so the next default attack heals nothing.
        play.Do("wait 0.8");
        Assert.Empty(buffs);
        play.Hit(play.Spawn(Prefabs.PlayerAttack));
        Assert.Equal(hp + maxHp * 0.02f, hero.CurrentHp, 3);

        // Poisons stack, each ticking on its own, and are gone when over.
        var enemyBuffs = enemy.BuffManager.Buffs;
        play.DamageOf("poison_strike");
        play.DamageOf("poison_strike");
        Assert.Equal(2, enemyBuffs.Count(b => b is PoisonDebuff));
        enemyHp = enemy.CurrentHp;
        play.Do("wait 1");
        // Both poisons tick within the first second, each for max * 0.7 / 3.
        Assert.Equal(2 * hero.MaxDamage * 0.7f / 3, enemyHp - enemy.CurrentHp, 3);
        play.Do("wait 2");
        Assert.Empty(enemyBuffs);

        // A poison ticking twice a second deals its whole damage over its duration, no more.
        enemy.MakeHeal(enemy.MaxHp);
        // Twelve damage over 3 s at two ticks a second is six ticks of 2. The 3.2 s wait covers
        // all six.
        enemy.BuffManager.AddBuff(new PoisonDebuff(0.5f, 12, 3));
        play.Do("wait 3.2");
        Assert.Equal(12f, enemy.MaxHp - enemy.CurrentHp, 3);
        play.NoExceptions();
    }

    [Fact]
    public void StatBehavioursFollowTheHeroHpAndTheDefaultAttack()
    {
        var play = new Play().LaunchWith("giant_strength", "berserk", "regeneration", "defender").ToFight();
        play.Quiet();
        Hero hero = Play.Hero;
        float maxHp = hero.MaxHp;
        Assert.Equal(8.5f + maxHp * 0.005f, hero.MinDamage, 3);              // giant strength
        Assert.Equal(1f, hero.ActionSpawnTimeMultiplier, 3);
        hero.MakeDamage(maxHp / 2);
        // With half the hp lost, berserk gives 1 + 0.5 * 0.5 = 1.25.
        Assert.Equal(1.25f, hero.ActionSpawnTimeMultiplier, 3);              // berserk: 0.5 of the lost share
        float hp = hero.CurrentHp;
        play.Do("wait 1");
        Assert.Equal(hp + maxHp * 0.003f, hero.CurrentHp, 3);                // regeneration each second
        Assert.True(hero.ActionSpawnTimeMultiplier < 1.25f);

        play.Hit(play.Spawn(Prefabs.PlayerAttack));                          // defender: a default attack resists 0.15
        // The resist from the default attack takes 10 down to 8.5 and has worn off within 2 s.
        Assert.Equal(8.5f, hero.MakeDamage(10), 3);
        play.Do("wait 2");
        Assert.Equal(10f, hero.MakeDamage(10), 3);

        hero.MakeDamage(hero.CurrentHp);                                     // the dead hero regenerates no more
        hp = hero.CurrentHp;
        play.Do("wait 2");
        Assert.Equal(hp, hero.CurrentHp);
        play.NoExceptions();
    }

    [Fact]
    public void CombinatorAddsComboDamageToSomeDefaultAttacksAndRageActsOnAHurtEnemyUntilTheNext()
    {
        var play = new Play().LaunchWith("combinator", "rage").ToFight();
        play.Quiet();
        Hero hero = Play.Hero;
        Enemy enemy = Play.Enemy;
        hero.CurrentStats.MaxDamageMultiplayer = 0;    // a hit's random damage is the min damage
        float min = hero.MinDamage, dealt = 0, combo = 0;
        // This tries up to 60 default attacks until one lands above the min. The combo damage is
        // read before each hit because hits raise the points.
        for (int i = 0; i < 60 && dealt <= min + 0.01f; i++)
        {
            combo = hero.SuperAbilityDamage;
            dealt = play.DamageOf(Prefabs.PlayerAttack);
        }
        Assert.Equal(min + combo * 0.1f, dealt, 3);
        Assert.Equal(min, play.DamageOf(Prefabs.PlayerAttack), 3);

        // Rage adds 30% to the hero's damage once the enemy is under 30% hp, and drops it when that enemy dies.
        hero.CalculateCurrentStats();
        min = hero.MinDamage;
        enemy.MakeDamage(enemy.CurrentHp - enemy.MaxHp * 0.35f);
        Assert.Equal(min, hero.MinDamage, 3);
        // At 35% the enemy is above the threshold. Another 10% puts it at 25%, which is under 30%.
        enemy.MakeDamage(enemy.MaxHp * 0.1f);
        Assert.Equal(min * 1.3f, hero.MinDamage, 3);
        enemy.MakeDamage(enemy.CurrentHp);
        Assert.Equal(min, hero.MinDamage, 3);
        play.NoExceptions();
    }

    [Fact]
    public void EnemyBombShieldAndBossSpecialsReactToTapsAndHitsAsTheirCodeSays()
    {
        var play = new Play().LaunchAtCamp().ToFight();
        play.Quiet();
        Hero hero = Play.Hero;
        Enemy enemy = Play.Enemy;
        // With this multiplier at zero, every goblin hit is its min damage of 3. The resist set
        // later halves that to 1.5.
        SceneKit.Set(enemy, "maxDamageMultiplayer", 0f);   // the goblin's hits: its min damage, 3

        // A bomb clears every action within half its range (225) of it, hero's too; a shield there loses a tap.
        var bomb = play.Spawn(Prefabs.EnemyBomb);
        var shield = play.Spawn(Prefabs.EnemyShield);
        var near = play.Spawn(Prefabs.PlayerAttack);
        var far = play.Spawn(Prefabs.PlayerAttack);
        // The near attack is 200 px from the bomb, inside the 225 range. The far one is 260 px
        // away, outside it.
        near.RectTransform.anchoredPosition = new Vector2(bomb.GetCurrentPosition() - 200, 0);
        far.RectTransform.anchoredPosition = new Vector2(bomb.GetCurrentPosition() - 260, 0);
        int points = hero.CurrentSuperAbilityPoints;
        play.Hit(bomb);
        play.Do("wait 0.3");
        Assert.False(bomb.gameObject.activeSelf);
        Assert.False(near.gameObject.activeSelf);
        Assert.True(far.gameObject.activeSelf);
        Assert.True(shield.gameObject.activeSelf);
        Assert.Equal(points + 1, hero.CurrentSuperAbilityPoints);
        play.Hit(shield);
        play.Do("wait 0.15");
        play.Hit(shield);
        play.Do("wait 0.3");
        // The bomb cost the shield one of its three taps, so two more taps clear it.
        Assert.False(shield.gameObject.activeSelf);   // two taps were left

        // A bomb or an untapped shield that reaches the end hits like an attack and leaves the panel;
        // the red text shows what got through the hero's resist.
        hero.CurrentStats.DamageResist = 0.5f;
        float hp;
        foreach (var prefab in new[] { Prefabs.EnemyBomb, Prefabs.EnemyShield })
        {
            hp = hero.CurrentHp;
            var action = play.Spawn(prefab);
            play.Until(() => hero.CurrentHp < hp);
            Assert.Equal(1.5f, hp - hero.CurrentHp, 3);
            Assert.Contains("1.5", Play.Actives<Text>("FloatingText").Select(t => t.text));
            play.Do("wait 0.3");
            Assert.False(action.gameObject.activeSelf);
        }

        // An attack that a bomb clears never hits, even when it reaches the end while it fades.
        var late = play.Spawn(Prefabs.EnemyAttack);
        var lateBomb = play.Spawn(Prefabs.EnemyBomb);
        // The attack is 190 px from the bomb, within range, and is already at the end when the
        // bomb is tapped.
        late.RectTransform.anchoredPosition = new Vector2(10, 0);
        lateBomb.RectTransform.anchoredPosition = new Vector2(200, 0);
        hp = hero.CurrentHp;
        play.Hit(lateBomb);
        play.Do("wait 0.3");
        Assert.Equal(hp, hero.CurrentHp);
        Assert.False(late.gameObject.activeSelf);

        // Antonidas' special spawns an enemy attack on each tap and stays; at the end it leaves, spawning none.
        var special = play.Spawn(Prefabs.AntonidasSpecial);
        int attacks = Play.Actions.Count(a => a is EnemyAttackAction);
        play.Hit(special);
        Assert.Equal(attacks + 1, Play.Actions.Count(a => a is EnemyAttackAction));
        Assert.Contains(special, Play.Actions);
        play.Until(() => !special.gameObject.activeSelf);
        Assert.Equal(attacks + 1, Play.Actions.Count(a => a is EnemyAttackAction));
        Play.Panel.DestroyAllActionsByOwner(ActionOwner.Enemy);
        play.Do("wait 0.3");

        // Razelikh's special is pushed back by a tap and hits double when it gets through.
        var razelikh = play.Spawn(Prefabs.RazelikhSpecial);
        float x = razelikh.GetCurrentPosition();
        play.Hit(razelikh);
        play.Do("wait 0.3");
        Assert.True(razelikh.GetCurrentPosition() > x);
        hp = hero.CurrentHp;
        play.Until(() => hero.CurrentHp < hp, 20);
        // The hit is doubled and then halved by the 0.5 resist, so 3 * 2 * 0.5 = 3.
        Assert.Equal(3f, hp - hero.CurrentHp, 3);
        Assert.Contains("3.0", Play.Actives<Text>("FloatingText").Select(t => t.text));
        play.Do("wait 0.3");
        Assert.False(razelikh.gameObject.activeSelf);

        // Enemy attacks speed up with the enemy level: 200 px/s at level 0, 300 at level 25.
        Play.SetEnemyLevel(10);
        var attack = play.Spawn(Prefabs.EnemyAttack);
        float start = attack.GetCurrentPosition();
        play.Do("wait 1");
        // At level 10 the speed is 200 + 100 * 10 / 25 = 240 px/s, checked to whole pixels over 1
        // s.
        Assert.Equal(240f, start - attack.GetCurrentPosition(), 0);
        hp = hero.CurrentHp;
        play.Until(() => hero.CurrentHp < hp);
        play.NoExceptions();
    }

    [Fact]
    public void ResultsWindowFillsTheXpLevelByLevelShowsTheQuestGoldSharesAndRetrySaves()
    {
        Save save = Play.CampSave();
        save.HeroUpgradeManagerMemento.HeroXp = 950;
        var play = new Play().LaunchAtCamp(save);
        play.ToFight();
        // 950 + 87.5 is 1037.5, one level of 1000 plus 37.5 left over.
        Play.Find<FightHeroProgressManager>().AddXp(5);                       // 100 * (10 + 5 - 1) / 16 = 87.5
        Play.SetEnemyLevel(6);                                                // past the quest's level 5
        Play.Hero.MakeDamage(1000);
        play.Until(() => Play.Active("XpGainWindow") != null, 2);
        Assert.Equal("Quest: +80 gold", Play.TextOf("QuestGoldText"));
        Assert.Equal("Max level: 6", Play.TextOf("MaxLevelText"));
        play.Do("click MenuButton");                                          // ignored while the window shows
        Assert.Equal("Fight", Engine.CurrentSceneName);

        // The bar first fills to the end of the level, then the level text changes, then the 37.5
        // left shows.
        play.Do("wait 1.5");
        Assert.Equal(1f, Play.Fill("HeroXpBar"), 3);
        play.Do("wait 0.6");
        Assert.Equal("Hero level - 2", Play.TextOf("HeroLevelText"));
        play.Do("wait 1");
        Assert.Equal(37.5f / 1000, Play.Fill("HeroXpBar"), 3);                // 950 + 87.5 - 1000, as saved

        var output = new System.IO.StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(output);
        play.Do("click ShareButton");
        // The console is restored right after the click, so only the share output is captured.
        System.Console.SetOut(console);
        Assert.Contains("putExtra(android.content.Intent.EXTRA_TEXT, My best combo is 0 and I reached level 6!", output.ToString());

        play.Do("click RetryButton");
        play.UntilTapToStart();
        // A retry starts again from enemy level 1, and the saved level, gold, quest level, xp and
        // best score are then checked.
        Assert.Equal(1, Play.Game.CurrentEnemyLevel);
        var saved = play.ReadSave();
        Assert.Equal((2, 80f, 2), (saved.HeroUpgradeManagerMemento.HeroLevel, saved.HeroUpgradeManagerMemento.GoldCount, saved.HeroUpgradeManagerMemento.QuestLevel));
        Assert.Equal(37.5f, saved.HeroUpgradeManagerMemento.HeroXp, 3);
        Assert.Equal(6, saved.LocationManagerMemento.AvailableLocations.Single().BestScore);
        play.NoExceptions();
    }
}
