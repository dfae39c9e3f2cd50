using System.Collections.Generic;
using System.IO;
using UnityEngine;
using static SceneKit;

/// <summary>
/// The first scene: the managers that live across scenes (each tagged "DontDestroy", which DeleteSaveButton
/// destroys before it reloads this scene) and the starter.
/// </summary>
public static class CreateObjectsScene
{
    public static void Build()
    {
        Prefabs.Ensure();
        Manager<DataManager>("DataManager");
        Manager<HeroUpgradeManager>("HeroUpgradeManager");
        Manager<GenericManager>("GenericManager");
        Fields(Manager<LocationManager>("LocationManager"), "locations", Prefabs.Locations);
        Manager<SoundManager>("SoundManager");
        string strings = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "strings.csv"));
        Fields(Manager<LangManager>("LangManager"), "stringsFile", new TextAsset(strings) { name = "strings" });
        BuildAbilityManager();
        Manager<AdManager>("AdManager");
        Go<GameStarter>("GameStarter");
    }

    static T Manager<T>(string name) where T : Component
    {
        return Tagged(Go(name), "DontDestroy").AddComponent<T>();
    }

    /// <summary>
    /// AbilityManager with one GroupOfAbilities child per group (max 2 selected), each with its Ability children:
    /// id, name "ability_X", icon, two levels (level 1 then 2, or 3 then 4 for the group's last ability, so a new
    /// hero sees it locked), costs 100 and 300, description "ability_X_desc".
    /// The Ability objects are named "Ability_X" so that they never clash with the name a player clicks.
    /// </summary>
    static void BuildAbilityManager()
    {
        var manager = Manager<AbilityManager>("AbilityManager");
        var groups = new List<GroupOfAbilities>();
        int id = 1;
        foreach (var (groupName, passive, abilities) in Prefabs.AbilityGroups)
        {
            var group = Go<GroupOfAbilities>(groupName, manager.transform);
            var list = new List<Ability>();
            for (int i = 0; i < abilities.Length; i++)
            {
                string key = abilities[i].key;
                int firstLevel = i == abilities.Length - 1 ? 3 : 1;
                var levels = new List<AbilityLevel>();
                for (int level = 0; level < 2; level++)
                {
                    levels.Add(Fields(New<AbilityLevel>(), "usableAbility", Prefabs.UsableAbilities[key][level],
                        "requireLvl", firstLevel + level, "cost", level == 0 ? 100 : 300,
                        "description", "ability_" + key + "_desc", "isPassive", passive));
                }
                list.Add(Fields(Go<Ability>("Ability_" + key, group.transform), "id", id++, "abilityName", "ability_" + key,
                    "icon", Sprite("icon_" + key), "isPassive", passive, "levels", levels));
            }
            groups.Add(Fields(group, "groupName", groupName, "maxSelectCount", 2, "abilities", list));
        }
        Fields(manager, "groupOfAbilities", groups);
    }
}
