/*
 * Pins the rules under the camp flows with exact numbers. Most tests launch at the camp with a
 * shaped save, then act through the UI, through a manager method, or both. Where a manager is
 * called directly beside the UI, the test shows the rule holds in the class and not only behind
 * the window. The pure helpers, QuestManager's level and gold and GUIManager.FormatNumber, are
 * checked without launching.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The rules the camp jobs rest on: xp, quests, shop prices, locations, saves, numbers, abilities, the ad bonus.</summary>
public class CampRuleTests
{
    /// <summary>
    /// Replaces the save's location part so both locations are bought and the mountains are
    /// current; the forest keeps a best score of 7, which the location test reads back.
    /// </summary>
    static Save WithMountainsBought(Save save)
    {
        save.LocationManagerMemento = new LocationManagerMemento
        {
            CurrentLocation = "location_mountains",
            AvailableLocations = new List<LocationMemento>
            {
                new LocationMemento { Name = "location_forest", IsBought = true, BestScore = 7 },
                new LocationMemento { Name = "location_mountains", IsBought = true },
            },
        };
        return save;
    }

    [Fact]
    public void Xp_WholeThousandsBecomeLevelsAndTheRestIsKept()
    {
        // Starting from level 2 with 300 xp, adding 2450 makes 2750: two whole thousands give
        // level 4 and 750 stays. 250 more reaches exactly 1000, so the hero is level 5 with 0
        // left.
        Save save = Play.CampSave(0, 2);
        save.HeroUpgradeManagerMemento.HeroXp = 300;
        var play = new Play().LaunchAtCamp(save);
        var hero = Play.Find<HeroUpgradeManager>();

        hero.AddXp(2450);
        Assert.Equal((4, 750f), (hero.CurrentHeroLevel, hero.CurrentHeroXp));
        hero.AddXp(250);
        Assert.Equal((5, 0f), (hero.CurrentHeroLevel, hero.CurrentHeroXp));
        play.NoExceptions();
    }

    [Fact]
    public void Quest_GoldGrowsWithTheLevelAndIsEarnedPastItsEnemyLevel()
    {
        // For these three quest levels the target enemy level is five times the quest level.
        Assert.Equal((5, 80), (QuestManager.GetEnemyLevel(1), QuestManager.GetQuestGold(1)));
        Assert.Equal((10, 160), (QuestManager.GetEnemyLevel(2), QuestManager.GetQuestGold(2)));
        Assert.Equal((15, 290), (QuestManager.GetEnemyLevel(3), QuestManager.GetQuestGold(3)));

        // the mountains start at enemy level 5: quest 1 (beat level 5) is done only past it
        var play = new Play().LaunchAtCamp(WithMountainsBought(Play.CampSave(10)));
        play.ToFight();
        var progress = Play.Find<FightHeroProgressManager>();
        Assert.False(progress.IsQuestComplete());
        Assert.Equal(0, progress.GainedGoldFromQuest);

        // Beating the level-5 enemy and taking an upgrade moves on to enemy level 6; only then
        // does the quest count, crediting its 80 gold.
        play.KillEnemy();
        play.Until(() => Play.Active("UpgradeMaxHpButton") != null, 3);
        play.Do("click UpgradeMaxHpButton");
        play.Until(() => Play.Game.CurrentEnemyLevel == 6, 5);
        Assert.True(progress.IsQuestComplete());
        Assert.Equal(80, progress.GainedGoldFromQuest);

        // AddToHero moves the fight's results into the save. Quest level becomes 2, and gold
        // becomes 10 plus the fight's gold plus 80. GoldEarnedLastTime holds the fight's gold cut
        // to an int, plus 80.
        progress.AddToHero();
        HeroUpgradeManagerMemento saved = play.ReadSave().HeroUpgradeManagerMemento;
        Assert.Equal(2, saved.QuestLevel);
        Assert.Equal(10 + progress.GainedGold + 80, saved.GoldCount);
        Assert.Equal((int)progress.GainedGold + 80, saved.GoldEarnedLastTime);
        play.NoExceptions();
    }

    [Fact]
    public void Shop_LegendaryPriceAndLevelGrowWithEachLegendaryBought()
    {
        // Legendary level 3 with shop weapon level 2 makes the weapon stands offer legendaries;
        // 1000 gold minus 320 for the first leaves 680.
        Save save = Play.CampSave(1000);
        save.HeroUpgradeManagerMemento.LegendaryLevel = 3;
        save.CampShopMemento = new CampShopMemento { WeaponLvl = 2, ShieldLvl = 1 };
        var play = new Play().LaunchAtCamp(save);

        play.Do("click FirstWeaponStand");
        Assert.Equal("Flame blade +4", Play.TextOf("ItemNameText"));   // the hero has +3: the stand offers the next
        Assert.Equal("Buy 320", Play.TextOf("ItemBuyText"));
        Assert.Equal("Damage: 14-22.4", Play.TextOf("LineText"));
        play.Do("click ItemBuyButton");
        play.Do("wait 0.1");
        Assert.Equal("680", Play.TextOf("GoldText"));
        Assert.Equal(3000, Play.Find<HeroUpgradeManager>().CurrentHeroWeapon.ItemId);

        // After that purchase the legendary level is 4, and the second stand offers +5 at 360,
        // which is 40 more than +4 cost.
        play.Do("click SecondWeaponStand");
        Assert.Equal("Frost blade +5", Play.TextOf("ItemNameText"));
        Assert.Equal("Buy 360", Play.TextOf("ItemBuyText"));
        HeroUpgradeManagerMemento saved = play.ReadSave().HeroUpgradeManagerMemento;
        Assert.Equal((4, 3000), (saved.LegendaryLevel, saved.WeaponId));

        // the next camp finds the legendary sword again by its id
        play.Relaunch();
        Assert.Equal(3000, Play.Find<HeroUpgradeManager>().CurrentHeroWeapon.ItemId);
        play.NoExceptions();
    }

    [Fact]
    public void Shop_TheLastShieldSellsOutItsStand()
    {
        // The iron shield is the last shield: 150 gold buys it exactly, then the stand gives way
        // to its sold-out object and the shop prices that stand at 0.
        var play = new Play().LaunchAtCamp(150);
        play.Do("click ShieldStand");
        Assert.Equal("Iron shield", Play.TextOf("ItemNameText"));
        Assert.Equal("Buy 150", Play.TextOf("ItemBuyText"));
        play.Do("click ItemBuyButton");

        Assert.Equal("0", Play.TextOf("GoldText"));
        Assert.Equal("item_shield_2", Play.SpriteOf("HeroShield"));
        Assert.Null(Play.Active("ShieldStand"));
        Assert.NotNull(Play.Active("ShieldStandSoldOut"));
        Assert.Equal(0, Play.Find<CampShop>().GetCost(ItemStands.ShieldStand));
        Assert.Equal(2, play.ReadSave().CampShopMemento.ShieldLvl);
        play.NoExceptions();
    }

    [Fact]
    public void Shop_TooLittleGoldBuysNothing()
    {
        // 199 gold is one short of the 200 long sword: the window stays open, and after the direct
        // call below, gold, weapon 1000 and the stand image are unchanged on screen and in the
        // save.
        var play = new Play().LaunchAtCamp(199);
        play.Do("click FirstWeaponStand");
        play.Do("click ItemBuyButton");
        Assert.NotNull(Play.Active("ItemWindow"));

        // the shop refuses too, when asked past the window
        Play.Find<CampShop>().BuyItem(Play.Find<CampShop>().FirstWeaponsStand[1], ItemStands.FirstWeaponStand);
        Assert.Equal("199", Play.TextOf("GoldText"));
        Assert.Equal(1000, Play.Find<HeroUpgradeManager>().CurrentHeroWeapon.ItemId);
        Assert.Equal("item_sword_2", Play.SpriteOf("FirstWeaponStandImage"));
        HeroUpgradeManagerMemento saved = play.ReadSave().HeroUpgradeManagerMemento;
        Assert.Equal((199f, 1000), (saved.GoldCount, saved.WeaponId));
        play.NoExceptions();
    }

    [Fact]
    public void Locations_TooLittleGoldLeavesTheLocationLocked()
    {
        // 499 gold is one short of the 500 mountains: the location stays locked with its buy
        // button, and the saved list still holds only the forest.
        var play = new Play().LaunchAtCamp(499);
        play.Do("click StartButton");
        play.Do("click LocationNextButton");
        play.Do("click LocationBuyButton");

        Assert.Equal("???", Play.TextOf("LockedLocationNameText"));
        Assert.NotNull(Play.Active("LocationBuyButton"));
        Assert.Null(Play.Active("LocationStartButton"));
        Assert.Equal("499", Play.TextOf("GoldText"));
        Assert.Equal(new[] { "location_forest" }, play.ReadSave().LocationManagerMemento.AvailableLocations.Select(l => l.Name));
        play.NoExceptions();
    }

    [Fact]
    public void Locations_SavedBestScoreAndCurrentLocationAreShown()
    {
        // The window opens on the saved current location, the mountains; going back, the forest
        // line shows enemy level 1 and the saved best score of 7.
        var play = new Play().LaunchAtCamp(WithMountainsBought(Play.CampSave()));
        play.Do("click StartButton");
        Assert.Equal("Mountains", Play.TextOf("LocationNameText"));
        play.Do("click LocationPrevButton");
        Assert.Equal("Level 1. Best: 7", Play.TextOf("LocationDescText"));
        play.NoExceptions();
    }

    [Fact]
    public void Save_UnreadableOrPartFilesStartFromDefaults()
    {
        // The save file is cut off right after the GeneralMemento opening tag. Relaunching into
        // the tutorial must still work, and the save read back holds start values: 0 gold, hero
        // level 1, weapon 1000 and shield 2000.
        var play = new Play();
        Directory.CreateDirectory(play.SaveFolder);
        File.WriteAllText(play.SavePath, "<Save><GeneralMemento>");
        play.Relaunch("Tutorial");
        Save fresh = play.ReadSave();
        Assert.False(fresh.GeneralMemento.IsTutorialCompleted);
        Assert.Equal((0f, 1, 1000, 2000), (fresh.HeroUpgradeManagerMemento.GoldCount, fresh.HeroUpgradeManagerMemento.HeroLevel,
            fresh.HeroUpgradeManagerMemento.WeaponId, fresh.HeroUpgradeManagerMemento.ShieldId));
        play.NoExceptions();

        // a save with only the general part: the camp opens with every other part at its start values
        var partial = new Play().LaunchAtCamp(new Save { GeneralMemento = new GeneralMemento { IsTutorialCompleted = true } });
        Assert.Equal("Level 1", Play.TextOf("LevelText"));
        Assert.Equal("item_sword_1", Play.SpriteOf("HeroWeapon"));
        Save completed = partial.ReadSave();
        // The parts the save lacked come back filled in: shop weapon level 1, quest level 1 and a
        // non-null ability part.
        Assert.Equal((1, 1), (completed.CampShopMemento.WeaponLvl, completed.HeroUpgradeManagerMemento.QuestLevel));
        Assert.NotNull(completed.AbilityManagerMemento);
        partial.NoExceptions();
    }

    [Fact]
    public void FormatNumber_OneDecimalBelowTenThousandThenKAndM()
    {
        // The culture is set to invariant so the decimal mark is '.', and put back in finally so a
        // failed assert does not leave it changed.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            // Below 10000 one decimal is kept unless the second argument is false, so 9999 gives
            // 9999.0. 10000 gives 10K, 15520 gives 15.5K and 2500000 gives 2.5M.
            Assert.Equal("12.3", GUIManager.FormatNumber(12.34f));
            Assert.Equal("12", GUIManager.FormatNumber(12.34f, false));
            Assert.Equal("9999.0", GUIManager.FormatNumber(9999f));
            Assert.Equal("10K", GUIManager.FormatNumber(10000f));
            Assert.Equal("15.5K", GUIManager.FormatNumber(15520f));
            Assert.Equal("2.5M", GUIManager.FormatNumber(2500000f));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void Abilities_LockedOnesShowTheirLevelAndTheNextLevelMayNeedAHigherHero()
    {
        // At hero level 1 with 100 gold, regeneration shows the lock icon and 3 as its level text,
        // yet clicking it still opens its details.
        var play = new Play().LaunchAtCamp(100);
        play.Do("click AbilitiesButton");
        AbilityUI regeneration = Object.FindObjectsOfType<AbilityUI>().Single(a => a.Ability.AbilityName == "ability_regeneration");
        Assert.Equal(("ability_lock", "3"), (regeneration.AbilityIcon.name, regeneration.LevelText));
        play.Do("click ability_regeneration");
        Assert.Equal("Berserk strike (level 1)", Play.TextOf("AbilityNameText"));

        // Rage costs the whole 100; once it is bought, its next level needs hero level 2, so no
        // upgrade button is shown.
        play.Do("click ability_rage");
        play.Do("click AbilityBuyButton");
        Assert.Equal("0", Play.TextOf("GoldText"));
        Assert.Equal("Needs hero level 2", Play.TextOf("NeedLevelText"));
        Assert.Null(Play.Active("AbilityUpgradeButton"));
        play.NoExceptions();
    }

    [Fact]
    public void Abilities_UpgradeViewCancelAndTooLittleGold()
    {
        // Hero level 2 with 350 gold: heal at 100 leaves 250 and its upgrade is offered at 300.
        // The upgrade view shows level 2 at that price until Cancel returns to level 1.
        var play = new Play().LaunchAtCamp(350, 2);
        play.Do("click AbilitiesButton");
        play.Do("click ability_heal");
        Assert.Equal(("Heal (level 1)", "Restores health.", "100"), (Play.TextOf("AbilityNameText"), Play.TextOf("AbilityDescText"), Play.TextOf("AbilityCostText")));
        play.Do("click AbilityBuyButton");
        Assert.Equal("300", Play.TextOf("AbilityUpgradeCostText"));

        play.Do("click AbilityUpgradeButton");
        Assert.Equal(("Heal (level 2)", "300"), (Play.TextOf("AbilityNameText"), Play.TextOf("AbilityCostText")));
        play.Do("click AbilityCancelButton");
        Assert.Equal("Heal (level 1)", Play.TextOf("AbilityNameText"));
        Assert.NotNull(Play.Active("AbilityUpgradeButton"));

        // 250 gold left: the 300 upgrade is refused
        play.Do("click AbilityUpgradeButton");
        play.Do("click AbilityBuyButton");
        Assert.Equal("250", Play.TextOf("GoldText"));
        Assert.Equal(1, Play.Find<AbilityManager>().GetActiveAbilities().Single().CurrentLevel);
        play.NoExceptions();
    }

    [Fact]
    public void Abilities_ActivatingOneDeselectsTheGroupAndAGroupTakesAtMostItsMaxCount()
    {
        // Buying rage, berserk and defender through the window activates each in turn, and each
        // activation deselects the rest of its group, so only defender stays active.
        var play = new Play().LaunchAtCamp(300);
        play.Do("click AbilitiesButton");
        foreach (string name in new[] { "ability_rage", "ability_berserk", "ability_defender" })
        {
            play.Do("click " + name);
            play.Do("click AbilityBuyButton");
        }
        var manager = Play.Find<AbilityManager>();
        Assert.Equal(new[] { "ability_defender" }, manager.GetActiveAbilities().Select(a => a.AbilityName));

        // Activate and Deactivate then switch rage alone, and with none active the activate button
        // is shown again.
        play.Do("click ability_rage");
        play.Do("click AbilityActivateButton");
        Assert.Equal(new[] { "ability_rage" }, manager.GetActiveAbilities().Select(a => a.AbilityName));
        play.Do("click AbilityDeactivateButton");
        Assert.Empty(manager.GetActiveAbilities());
        Assert.NotNull(Play.Active("AbilityActivateButton"));

        // the group itself takes two (its max select count), not a third
        List<Ability> passives = manager.GroupOfAbilities[2].Abilities;
        Assert.True(manager.SelectAbility(passives.Single(a => a.AbilityName == "ability_rage")));
        Assert.True(manager.SelectAbility(passives.Single(a => a.AbilityName == "ability_berserk")));
        Ability defender = passives.Single(a => a.AbilityName == "ability_defender");
        // A third SelectAbility in group 2 returns false and leaves that ability unselected, and
        // the save lists exactly two selected.
        Assert.False(manager.SelectAbility(defender));
        Assert.False(defender.IsSelected);
        Assert.Equal(2, play.ReadSave().AbilityManagerMemento.Groups[2].SelectedAbilities.Count);
        play.NoExceptions();
    }

    [Fact]
    public void AdGold_BonusFollowsTheLastFightsGoldAndOnlyAFinishedAdPays()
    {
        // With 1000 gold earned last time the ad offers +1700; a skipped ad pays nothing and the
        // button stays.
        Save save = Play.CampSave(0);
        save.HeroUpgradeManagerMemento.GoldEarnedLastTime = 1000;
        var play = new Play().LaunchAtCamp(save);
        Assert.Equal("+1700", Play.TextOf("AdGoldText"));
        Advertisement.NextShowResult = ShowResult.Skipped;
        play.Do("click AdGoldButton");
        play.Do("wait 0.1");
        Assert.Equal("0", Play.TextOf("GoldText"));
        Assert.NotNull(Play.Active("AdGoldButton"));
        play.NoExceptions();

        // With 2500 earned it offers +2500, so the bonus is not a fixed multiple of the last
        // fight's gold.
        save = Play.CampSave(0);
        save.HeroUpgradeManagerMemento.GoldEarnedLastTime = 2500;
        new Play().LaunchAtCamp(save);
        Assert.Equal("+2500", Play.TextOf("AdGoldText"));
    }
}
