/*
 * Plays the camp flows end to end as a player would. Each test builds a Play and launches it,
 * either fresh or at the camp with a prepared save. It sends input through Do as click, select,
 * slide and wait commands, then checks visible texts, sprites and active objects, manager state
 * and the save that ReadSave returns. Relaunch starts the game again, so a test can check what a
 * later launch still shows. Every test here ends with NoExceptions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test per camp-side job of the game, driven through the scenes by player input.</summary>
public class CampJobTests
{
    [Fact]
    public void NewPlayerGetsTheManagersAndTheTutorial()
    {
        // A fresh launch is first in CreateObjects; once WaitForScene reaches the tutorial, each
        // of the seven managers asserted below must exist.
        var play = new Play().Launch();
        Assert.Equal("CreateObjects", Engine.CurrentSceneName);

        play.WaitForScene("Tutorial");
        Assert.NotNull(Play.Find<DataManager>());
        Assert.NotNull(Play.Find<HeroUpgradeManager>());
        Assert.NotNull(Play.Find<GenericManager>());
        Assert.NotNull(Play.Find<LocationManager>());
        Assert.NotNull(Play.Find<SoundManager>());
        Assert.NotNull(Play.Find<AbilityManager>());
        Assert.NotNull(Play.Find<AdManager>());
        // the language manager read the strings file: the tutorial shows text, not a key
        play.Until(() => Play.TextOf("TutorialText") != "", 5);
        Assert.Equal("Tap when the cursor is on your attacks.", Play.TextOf("TutorialText"));
        // No input was sent, so the save still marks the tutorial as not completed.
        Assert.False(play.ReadSave().GeneralMemento.IsTutorialCompleted);
        play.NoExceptions();
    }

    [Fact]
    public void ProgressIsThereAfterTheNextLaunch()
    {
        // One camp visit that touches every saved part: 1000 gold pays the 150 shield, the 500
        // mountains and the 100 heal, which leaves the 250 checked after Relaunch; sound and
        // language are changed too.
        var play = new Play().LaunchAtCamp(1000);
        play.Do("click ShieldStand");
        play.Do("click ItemBuyButton");
        play.Do("click StartButton");
        play.Do("click LocationNextButton");
        play.Do("click LocationBuyButton");
        play.Do("click LocationCloseButton");
        play.Do("click AbilitiesButton");
        play.Do("click ability_heal");
        play.Do("click AbilityBuyButton");
        play.Do("click AbilitiesCloseButton");
        play.Do("click SettingsButton");
        play.Do("click SoundButton");
        play.Do("select LanguageDropdown 1");

        // After Relaunch the texts come in Russian because language entry 1 was chosen before, so
        // the level text and location name below also prove that choice was kept.
        play.Relaunch();
        Assert.Equal("250", Play.TextOf("GoldText"));
        Assert.Equal("Уровень 1", Play.TextOf("LevelText"));
        Assert.Equal("item_shield_2", Play.SpriteOf("HeroShield"));
        Assert.NotNull(Play.Active("ShieldStandSoldOut"));
        Assert.False(Play.Find<SoundManager>().IsSoundOn);
        Ability heal = Play.Find<AbilityManager>().GetActiveAbilities().Single();
        Assert.Equal(("ability_heal", 1), (heal.AbilityName, heal.CurrentLevel));
        // Next shows the mountains by name instead of the locked ??? text, so the location
        // purchase was kept as well.
        play.Do("click StartButton");
        play.Do("click LocationNextButton");
        Assert.Equal("Горы", Play.TextOf("LocationNameText"));
        play.NoExceptions();
    }

    [Fact]
    public void CampShowsGoldLevelXpQuestAndTheHardModeWindowOnce()
    {
        // 1234.9 gold shows as 1234, and 250 xp out of the 1000 a level takes shows as 25% and a
        // bar fill of 0.25.
        Save save = Play.CampSave(1234.9f, 4);
        save.HeroUpgradeManagerMemento.HeroXp = 250;
        save.HeroUpgradeManagerMemento.QuestLevel = 2;
        save.GeneralMemento.BossesKilled = 1;
        var play = new Play().LaunchAtCamp(save);

        Assert.Equal("1234", Play.TextOf("GoldText"));
        Assert.Equal("Level 4", Play.TextOf("LevelText"));
        Assert.Equal("25%", Play.TextOf("XpProgressText"));
        Assert.Equal(0.25f, Play.Fill("XpBar"));
        // Quest level 2 names enemy level 10 and 160 gold, the same pair QuestManager gives for
        // level 2 in the rule tests.
        Assert.Equal("Beat enemy level 10: +160 gold", Play.TextOf("QuestText"));
        // One boss killed brings up the hard mode window; after OK it does not come back on
        // Relaunch, so the dismissal is saved.
        Assert.NotNull(Play.Active("HardModeWindow"));
        play.Do("click HardModeOkButton");
        Assert.Null(Play.Active("HardModeWindow"));

        play.Relaunch();
        Assert.Null(Play.Active("HardModeWindow"));
        play.NoExceptions();
    }

    [Fact]
    public void BuyingTheNextSwordTakesGoldEquipsItAndSaves()
    {
        // 250 gold covers the 200 long sword and leaves 50; the save gets weapon id 1001 and shop
        // weapon level 2, while the legendary level stays 0 even though the stands now offer
        // legendaries.
        var play = new Play().LaunchAtCamp(250);
        play.Do("click FirstWeaponStand");
        Assert.Equal("Long sword", Play.TextOf("ItemNameText"));
        Assert.Equal("item_sword_2", Play.SpriteOf("ItemImage"));
        Assert.Equal("Damage: 5-8", Play.TextOf("LineText"));
        Assert.Equal("Buy 200", Play.TextOf("ItemBuyText"));

        play.Do("click ItemBuyButton");
        Assert.Null(Play.Active("ItemWindow"));
        Assert.Equal("50", Play.TextOf("GoldText"));
        Assert.Equal("item_sword_2", Play.SpriteOf("HeroWeapon"));
        // that was the last sword: the weapon stands now offer the legendary ones
        Assert.Equal("item_legendary_sword_1", Play.SpriteOf("FirstWeaponStandImage"));
        Assert.Equal("item_legendary_sword_2", Play.SpriteOf("SecondWeaponStandImage"));
        Save save = play.ReadSave();
        Assert.Equal((50f, 1001), (save.HeroUpgradeManagerMemento.GoldCount, save.HeroUpgradeManagerMemento.WeaponId));
        Assert.Equal(2, save.CampShopMemento.WeaponLvl);
        Assert.Equal(0, save.HeroUpgradeManagerMemento.LegendaryLevel);
        play.NoExceptions();
    }

    [Fact]
    public void BuyTheNextLocationAndStartTheFightThere()
    {
        // 600 gold covers the 500 mountains and leaves 100; a location not yet bought shows ???
        // and its cost, with no start button.
        var play = new Play().LaunchAtCamp(600);
        play.Do("click StartButton");
        Assert.Equal("Forest", Play.TextOf("LocationNameText"));
        Assert.Null(Play.Active("LocationPrevButton"));

        play.Do("click LocationNextButton");
        Assert.Equal("???", Play.TextOf("LockedLocationNameText"));
        Assert.Equal("500", Play.TextOf("LocationCostText"));
        Assert.Null(Play.Active("LocationStartButton"));
        play.Do("click LocationBuyButton");
        Assert.Equal("100", Play.TextOf("GoldText"));
        Assert.Equal("Mountains", Play.TextOf("LocationNameText"));
        Assert.Equal("Level 5. Best: 0", Play.TextOf("LocationDescText"));

        // Past the mountains lies the will-soon panel, which has no start button either.
        play.Do("click LocationNextButton");
        Assert.NotNull(Play.Active("LocationWillSoonContent"));
        Assert.Null(Play.Active("LocationStartButton"));
        play.Do("click LocationPrevButton");
        Assert.Equal("Mountains", Play.TextOf("LocationNameText"));

        // Starting the mountains must open the fight at enemy level 5 with a troll or a harpy, and
        // must save the mountains as the current location.
        play.Do("click LocationStartButton");
        play.Until(() => Engine.CurrentSceneName == "Fight" && Play.Game?.Enemy != null);
        Assert.Equal(5, Play.Game.CurrentEnemyLevel);
        Assert.Contains(Play.Game.Enemy.name, new[] { "Troll(Clone)", "Harpy(Clone)" });
        Assert.Equal("location_mountains", play.ReadSave().LocationManagerMemento.CurrentLocation);
        play.NoExceptions();
    }

    [Fact]
    public void BoughtAbilitiesReachTheHeroInTheNextFight()
    {
        // The hero starts at level 2; 500 gold pays heal at 100, its level 2 at 300 and rage with
        // the last 100, leaving 0.
        var play = new Play().LaunchAtCamp(500, 2);
        play.Do("click AbilitiesButton");
        play.Do("click ability_heal");
        play.Do("click AbilityBuyButton");
        play.Do("click AbilityUpgradeButton");
        Assert.Equal("Heal (level 2)", Play.TextOf("AbilityNameText"));
        play.Do("click AbilityBuyButton");
        play.Do("click ability_rage");
        Assert.Equal("Passive ability", Play.TextOf("AbilityTypeText"));
        play.Do("click AbilityBuyButton");
        play.Do("click AbilitiesCloseButton");
        Assert.Equal("0", Play.TextOf("GoldText"));

        // In the fight, heal must be among the hero's actions and rage among its ability
        // behaviours.
        play.ToFight(false);
        Hero hero = Play.Find<Hero>();
        Assert.Contains(hero.GetComponent<HeroBehavior>().Actions, a => a is HealAction);
        Assert.Contains(hero.AbilitiesBehaviours, b => b is RageBehaviour);
        // heal's level 2 adds 20 hp to the default 100 and the shield's 10
        Assert.Equal(130f, hero.CurrentStats.Hp);
        play.NoExceptions();
    }

    [Fact]
    public void FinishedAdAddsTheGoldShownSavesAndHidesTheButton()
    {
        // With this save the ad offers +100; after the click and a 0.1 s wait, gold must read 140
        // on screen and in the save, and the button must be hidden.
        var play = new Play().LaunchAtCamp(40);
        Assert.Equal("+100", Play.TextOf("AdGoldText"));

        play.Do("click AdGoldButton");
        play.Do("wait 0.1");
        Assert.Equal("140", Play.TextOf("GoldText"));
        Assert.Equal(140f, play.ReadSave().HeroUpgradeManagerMemento.GoldCount);
        Assert.Null(Play.Active("AdGoldButton"));
        play.NoExceptions();
    }

    [Fact]
    public void SettingsMuteSetVolumeSwitchLanguageAndDeleteTheSave()
    {
        // The sound button toggles mute on every AudioSource and switches the icon sprite with it;
        // the slider value becomes AudioListener.volume.
        var play = new Play().LaunchAtCamp(300);
        play.Do("click SettingsButton");
        play.Do("click SoundButton");
        Assert.All(Object.FindObjectsOfType<AudioSource>(), source => Assert.True(source.mute));
        Assert.Equal("sound_off", Play.SpriteOf("SoundIcon"));
        play.Do("click SoundButton");
        Assert.All(Object.FindObjectsOfType<AudioSource>(), source => Assert.False(source.mute));
        Assert.Equal("sound_on", Play.SpriteOf("SoundIcon"));

        play.Do("slide VolumeSlider 0.2");
        Assert.Equal(0.2f, AudioListener.volume);

        // Entry 1 is Russian: the dropdown's own options are relabelled in Russian and the choice
        // is saved.
        play.Do("select LanguageDropdown 1");
        var dropdown = Play.Active("LanguageDropdown").GetComponent<Dropdown>();
        Assert.Equal(new[] { "Английский", "Русский" }, dropdown.options.Select(o => o.text));
        Assert.Equal("Русский", Play.TextOf("LanguageCaption"));
        Assert.Equal(GameLanguages.Russian, play.ReadSave().LangManagerMemento.Language);

        // Deleting the save goes back to the tutorial with a save at start values, English
        // included.
        play.Do("click DeleteSaveButton");
        play.WaitForScene("Tutorial");
        Save save = play.ReadSave();
        Assert.False(save.GeneralMemento.IsTutorialCompleted);
        Assert.Equal(0f, save.HeroUpgradeManagerMemento.GoldCount);
        Assert.Equal(GameLanguages.English, save.LangManagerMemento.Language);
        play.NoExceptions();
    }
}
