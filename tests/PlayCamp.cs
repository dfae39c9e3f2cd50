using UnityEngine;

/// <summary>Camp helpers: launches with a chosen save, the next launch, what a UI object shows.</summary>
public partial class Play
{
    /// <summary>The save of a player past the tutorial, with the first sword and shield; tests add the rest.</summary>
    public static Save CampSave(float gold = 0, int heroLevel = 1)
    {
        // Only these two parts are filled; every other part of the save is left unset.
        return new Save
        {
            GeneralMemento = new GeneralMemento { IsTutorialCompleted = true },
            HeroUpgradeManagerMemento = new HeroUpgradeManagerMemento { GoldCount = gold, HeroLevel = heroLevel, WeaponId = 1000, ShieldId = 2000, QuestLevel = 1 },
        };
    }

    /// <summary>A player whose tutorial is done (and with this much gold) lands in the camp.</summary>
    public Play LaunchAtCamp(float gold = 0, int heroLevel = 1)
    {
        return LaunchAtCamp(CampSave(gold, heroLevel));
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
        // No save is passed, so nothing is written and the game loads the save the previous launch
        // left in this folder.
        Launch();
        return WaitForScene(scene);
    }

    public Play WaitForScene(string scene)
    {
        // Gives the scene switch 3 s, then 0.1 s more of frames before the test acts on the new
        // scene.
        Until(() => Engine.CurrentSceneName == scene, 3);
        Do("wait 0.1");
        return this;
    }

    /// <summary>The name of the sprite the active object shows: its UI Image's, else its SpriteRenderer's.</summary>
    public static string SpriteOf(string name)
    {
        GameObject shown = Active(name);
        UnityEngine.UI.Image image = shown.GetComponent<UnityEngine.UI.Image>();
        // An object with a UI Image uses it even if it also has a SpriteRenderer.
        return (image != null ? image.sprite : shown.GetComponent<SpriteRenderer>().sprite).name;
    }
}
