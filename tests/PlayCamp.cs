using UnityEngine;
using Xunit;

/// <summary>Camp helpers: launches with a chosen save, the next launch, the way into a fight, what a UI object shows.</summary>
public partial class Play
{
    /// <summary>The save of a player past the tutorial, with the first sword and shield; tests add the rest.</summary>
    public static Save CampSave(float gold = 0, int heroLevel = 1)
    {
        return new Save
        {
            GeneralMemento = new GeneralMemento { IsTutorialCompleted = true },
            HeroUpgradeManagerMemento = new HeroUpgradeManagerMemento { GoldCount = gold, HeroLevel = heroLevel, WeaponId = 1000, ShieldId = 2000, QuestLevel = 1 },
        };
    }

    /// <summary>Launches with this save and waits for the camp.</summary>
    public Play LaunchAtCamp(Save save)
    {
        Launch(save);
        return WaitForScene("Base");
    }

    /// <summary>The next launch of the game on the same save folder.</summary>
    public Play Relaunch(string scene = "Base")
    {
        Launch();
        return WaitForScene(scene);
    }

    public Play WaitForScene(string scene)
    {
        Until(() => Engine.CurrentSceneName == scene, 3);
        Do("wait 0.1");
        return this;
    }

    /// <summary>From the camp: the start button, then start at the location shown; waits for the first tap-to-start.</summary>
    public void StartFightFromCamp()
    {
        Do("click StartButton");
        Do("click LocationStartButton");
        Until(() => Engine.CurrentSceneName == "Fight" && Game != null && Game.IsTapToStart);
    }

    /// <summary>In a fight: taps to start, then on every action the cursor meets (attacks, blocks), and a miss-tap
    /// (the combo attack) whenever the combo is full, until the enemy dies.</summary>
    public void BeatEnemy()
    {
        StartFight();
        Hero hero = Find<Hero>();
        for (int i = 0; i < 100 && Game.Enemy != null && !Game.Enemy.IsDead; i++)
        {
            if (hero.CurrentSuperAbilityPoints >= hero.RequiredPointsToSuperAbility)
            {
                MissTap();
            }
            else
            {
                TapOn(a => true);
            }
        }
        Assert.True(Game.Enemy == null || Game.Enemy.IsDead, "the enemy survived");
    }

    public static string SpriteOf(string name) => Active(name).GetComponent<UnityEngine.UI.Image>().sprite.name;
}
