/*
 * Builds the shared prefab objects the scene builders read through static fields: animator
 * controllers, particle effects, action prefabs, floating text, items, enemies with their
 * locations, ability prefabs and the ability UI. Ensure builds them all together and keeps a
 * sentinel object. While the sentinel is alive it returns at once, so every scene build can call
 * it; once Engine.Reset destroys the sentinel, the next call rebuilds everything. The build steps
 * depend on one another in order: the effects come before anything that references them, and
 * EnemyAttack comes before the enemies and the Antonidas special that use it. AbilityGroups drives
 * BuildAbilities, which fills UsableAbilities keyed by ability key with one entry per level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xft;
using static SceneKit;

/// <summary>
/// The prefabs (what Unity's .prefab files hold), built once and shared by the scenes until Engine.Reset destroys
/// them (then Ensure builds them again).
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Like every static field below, these stay null until Ensure runs.
    /// </summary>
    public static RuntimeAnimatorController CharacterAnimator, ActionAnimator;
    public static GameObject StunEffect, ShieldEffect, HealEffect, Fireball, Explosion, HitEffect, BlockEffect, DefenderEffect;
    public static Action PlayerAttack, EnemyAttack, EnemyShield, EnemyBomb, AntonidasSpecial, RazelikhSpecial;
    public static FloatingText FloatingText;
    public static Location[] Locations;
    public static Enemy[] TutorialEnemies;
    public static Item[] FirstWeapons, SecondWeapons, Shields;
    public static LegendaryItem[] LegendarySwords;
    public static DescriptionLine DescriptionLine;
    public static GroupOfAbilitiesUI AbilityGroupUI;
    public static AbilityUI ActiveAbilityUI, PassiveAbilityUI;

    /// <summary>Ability groups: (group name key, passive, abilities (key, hero action or ability behaviour)).</summary>
    public static readonly (string group, bool passive, (string key, System.Type type)[] abilities)[] AbilityGroups =
    {
        ("group_attacks", false, new[]
        {
            ("berserk_strike", typeof(BerserkStrikeAction)), ("charge", typeof(ChargeAction)),
            ("critical_attack", typeof(CriticalAttackAction)), ("critical_strike", typeof(CriticalStrikeAction)),
            ("giant_punch", typeof(GiantPunchAction)), ("poison_strike", typeof(PoisonStrikeAction)),
            ("shield_bash", typeof(ShieldBashAction)), ("gorehowl", typeof(GorehowlAction)),
            ("heal_attack", typeof(HealAttackAction)), ("lucky_attack", typeof(LuckyAttackAction)),
            ("perfect_attack", typeof(PerfectAttackAction)), ("poison_attack", typeof(PoisonAttackAction)),
            ("stun_attack", typeof(StunAttackAction)),
        }),
        ("group_spells", false, new[]
        {
            ("damaging_shield", typeof(DamagingShieldAction)), ("heal", typeof(HealAction)),
            ("healing_shield", typeof(HealingShieldAction)), ("vampire_look", typeof(VampireLookAction)),
        }),
        ("group_passives", true, new[]
        {
            ("berserk", typeof(BerserkBehaviour)), ("combinator", typeof(CombinatorAttackBehaviour)),
            ("defender", typeof(DefenderAttackBehaviour)), ("giant_strength", typeof(GiantStrengthBehaviour)),
            ("rage", typeof(RageBehaviour)), ("regeneration", typeof(RegenerationBehaviour)),
        }),
    };

    /// <summary>"X attack" actions replace the hero's default attack; the others spawn by chance.</summary>
    static readonly HashSet<string> DefaultAttacks = new HashSet<string>
    {
        "critical_attack", "heal_attack", "lucky_attack", "perfect_attack", "poison_attack", "stun_attack",
    };

    /// <summary>Per ability key: the usable abilities of its two levels.</summary>
    public static Dictionary<string, UsableAbility[]> UsableAbilities;

    /// <summary>
    /// The sentinel stands for "prefabs are built". It is created after ResetAssets and before the
    /// prefabs themselves.
    /// </summary>
    static GameObject sentinel;

    /// <summary>Builds every prefab unless they are alive (Engine.Reset destroys them). Call at the start of a build.</summary>
    public static void Ensure()
    {
        // After Engine.Reset destroys the sentinel, this check fails, and every field below is
        // reassigned with new objects.
        if (sentinel != null)
        {
            return;
        }
        ResetAssets();
        sentinel = Prefab("PrefabsBuilt");

        // Each state is given as (name, number, follow-up state or null). Attack_0, Block, Pushed
        // and ComboAttack name FightIdle as their follow-up; FightIdle, Run and Die name none.
        CharacterAnimator = Controller("Character", ("FightIdle", 1f, null), ("Run", 0.5f, null),
            ("Attack_0", 0.3f, "FightIdle"), ("Block", 0.3f, "FightIdle"), ("Pushed", 0.2f, "FightIdle"),
            ("Die", 0.5f, null), ("ComboAttack", 0.5f, "FightIdle"));
        ActionAnimator = Controller("Action", ("Action_Default", 1f, null), ("Action_Show", 0.2f, "Action_Default"),
            ("Action_Hide", 0.2f, null), ("Action_Shake", 0.1f, "Action_Default"));

        // The effects are built first because MakeAction (ShieldEffect, HealEffect), MakeItem
        // (HitEffect, Explosion, BlockEffect), MakeCharacter (StunEffect) and BuildAbilities
        // (DefenderEffect) all read them.
        StunEffect = Effect("StunEffect");
        ShieldEffect = Effect("ShieldEffect");
        HealEffect = Effect("HealEffect");
        Fireball = Effect("Fireball");
        Explosion = Effect("Explosion");
        HitEffect = Effect("HitEffect");
        BlockEffect = Effect("BlockEffect");
        DefenderEffect = Effect("DefenderShieldEffect");

        // The order is required: the actions come before BuildEnemiesAndLocations, which uses
        // EnemyAttack, EnemyShield, EnemyBomb and the specials.
        BuildActions();
        BuildFloatingText();
        BuildItems();
        BuildEnemiesAndLocations();
        BuildAbilities();
        BuildUi();
    }

    /// <summary>
    /// An effect prefab is just a named object with a ParticleSystem. BuildAbilities reads that
    /// component from DefenderEffect.
    /// </summary>
    static GameObject Effect(string name)
    {
        var go = Prefab(name);
        go.AddComponent<ParticleSystem>();
        return go;
    }

    // ---------- actions ----------

    /// <summary>
    /// An action prefab: root RectTransform (width 100) with the action; a child with the Animator, the
    /// SpriteResetter and the Image.
    /// </summary>
    public static Action MakeAction(string id, System.Type type, float chanceToSpawn, params object[] fields)
    {
        var go = Prefab(id, true);
        ((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
        // The Sprite child is the action root's first child; BuildActions reaches it through
        // GetChild(0) for the enemy shield.
        var sprite = Ui("Sprite", go.transform, 100, 100);
        sprite.AddComponent<Animator>().runtimeAnimatorController = ActionAnimator;
        sprite.AddComponent<Image>().sprite = Sprite(id);
        sprite.AddComponent<SpriteResetter>();
        // The type must derive from Action, or the cast throws.
        var action = (Action)go.AddComponent(type);
        Fields(action, "id", id, "chanceToSpawn", chanceToSpawn, "deathAnim", Anim("Action_Hide", 0.2f));
        // The caller's fields are applied after the common ones, so they can override id,
        // chanceToSpawn or deathAnim.
        Fields(action, fields);
        // TrySet assigns only where the action type declares such a field. The shield immune check
        // below does the same through HasField.
        TrySet(action, "shieldEffectPrefab", ShieldEffect);
        TrySet(action, "healEffectPrefab", HealEffect);
        if (HasField(action, "shieldImmuneStats"))
        {
            // The immune stats are a HeroStats on the action's own object, with damageResist 1.
            var immune = Fields(go.AddComponent<HeroStats>(), "damageResist", 1f);
            Set(action, "shieldImmuneStats", immune);
        }
        return Sounds(action);
    }

    static void BuildActions()
    {
        // Default attacks get a spawn chance of 0.
        PlayerAttack = MakeAction("PlayerAttack", typeof(PlayerAttackAction), 0f, "isDefaultAttack", true);
        EnemyAttack = MakeAction("EnemyAttack", typeof(EnemyAttackAction), 0f, "isDefaultAttack", true);
        // The bomb spawns with chance 0.25 and is capped at one on the panel.
        EnemyBomb = MakeAction("EnemyBomb", typeof(EnemyBombAction), 0.25f, "isLimitedByCount", true, "maxSameActionsCount", 1);
        EnemyShield = MakeAction("EnemyShield", typeof(EnemyShieldAction), 0.3f);
        var shield = (EnemyShieldAction)EnemyShield;
        Fields(shield, "actionSprite", shield.transform.GetChild(0).gameObject,
            "TimesToTap", Sprites("shield_tap_1", "shield_tap_2", "shield_tap_3"));
        // The Antonidas special needs EnemyAttack already built, because clicking it spawns that
        // action.
        AntonidasSpecial = MakeAction("AntonidasSpecial", typeof(AntonidasSpecialAttack), 0.5f, "isSpecial", true,
            "isLimitedByCount", true, "maxSameActionsCount", 1, "spawnActionWhenClick", EnemyAttack);
        RazelikhSpecial = MakeAction("RazelikhSpecial", typeof(RazelikhSpecialShieldAction), 0.5f, "isSpecial", true,
            "isLimitedByCount", true, "maxSameActionsCount", 1);
    }

    static void BuildFloatingText()
    {
        var go = Prefab("FloatingText", true);
        go.AddComponent<Text>();
        FloatingText = Fields(go.AddComponent<FloatingText>(), "id", "FloatingText");
    }

    // ---------- items ----------

    /// <summary>
    /// An item prefab: Item (or LegendaryItem) with its HeroStats, sprite, SpriteRenderer and one description line;
    /// weapons also get Weapon, WeaponEffectManager (combo fire) and an XWeaponTrail.
    /// </summary>
    static T MakeItem<T>(string key, int id, float minDamage, float maxDamage, float hp) where T : Item
    {
        // A prefab counts as a weapon only when maxDamage > 0. For example, item_shield_1 (0, 0,
        // 10) gets an HpLine showing "10" and no Weapon, while item_sword_1 (2, 4) gets a
        // DamageLine showing 2 and 4, plus a trail and fire.
        bool weapon = maxDamage > 0;
        var go = Prefab(key);
        go.AddComponent<SpriteRenderer>().sprite = Sprite(key);
        var stats = Fields(go.AddComponent<HeroStats>(), "minDamage", minDamage, "maxDamage", maxDamage, "hp", hp);
        var line = Go<ItemDescriptionLine>(weapon ? "DamageLine" : "HpLine", go.transform);
        Fields(line, "lineIcon", Sprite(weapon ? "icon_damage" : "icon_hp"), "langName", weapon ? "damage" : "hp",
            "lineText", weapon ? new[] { Num(minDamage), Num(maxDamage) } : new[] { Num(hp) });
        if (weapon)
        {
            var trail = Go<XWeaponTrail>("Trail", go.transform);
            var fire = Go<ParticleSystem>("ComboFire", go.transform);
            Fields(go.AddComponent<WeaponEffectManager>(), "effects", new[] { fire });
            Fields(go.AddComponent<Weapon>(), "effectsOnAttack", new[] { HitEffect }, "superEffectsOnAttack", new[] { Explosion },
                "blockEffects", new[] { BlockEffect }, "xWeaponTrail", trail);
        }
        // The T component is added last, after its HeroStats and description line exist.
        return Fields(go.AddComponent<T>(), "itemId", id, "itemName", key, "sprite", Sprite(key),
            "descLines", new[] { line }, "stats", stats);
    }

    static void BuildItems()
    {
        // The ids are grouped by kind: 1000s for first-stand swords, 1100s for axes, 2000s for
        // shields and 3000s for legendary swords.
        FirstWeapons = new Item[] { MakeItem<Item>("item_sword_1", 1000, 2, 4, 0), MakeItem<Item>("item_sword_2", 1001, 5, 8, 0) };
        SecondWeapons = new Item[] { MakeItem<Item>("item_axe_1", 1100, 1, 6, 0), MakeItem<Item>("item_axe_2", 1101, 4, 10, 0) };
        Shields = new Item[] { MakeItem<Item>("item_shield_1", 2000, 0, 0, 10), MakeItem<Item>("item_shield_2", 2001, 0, 0, 40) };
        LegendarySwords = new[]
        {
            MakeItem<LegendaryItem>("item_legendary_sword_1", 3000, 10, 16, 0),
            MakeItem<LegendaryItem>("item_legendary_sword_2", 3001, 8, 20, 0),
        };
    }

    // ---------- characters ----------

    /// <summary>
    /// The parts Hero and Enemy share: a child "Model" with Animator + AttackAnimationManager, a floating text
    /// position, and the Character fields.
    /// </summary>
    public static T MakeCharacter<T>(GameObject go, ActionOwner owner, float x) where T : Character
    {
        // Model must be the first child, because BuildHero in the fight scene reads it with
        // GetChild(0).
        var model = Go("Model", go.transform);
        model.AddComponent<Animator>().runtimeAnimatorController = CharacterAnimator;
        model.AddComponent<AttackAnimationManager>();
        // The floating text position sits 1.5 above the character's origin.
        var textPos = At(Go("TextPos", go.transform), 0, 1.5f);
        var character = go.AddComponent<T>();
        Fields(character, "ownerType", owner, "floatingTextSpawnPos", textPos, "dieAnimation", Anim("Die", 0.5f),
            "spawnPosition", new Vector2(x, 0), "stunEffectPrefab", StunEffect);
        return Sounds(character);
    }

    /// <summary>An enemy prefab: Enemy + BasicCharacterBehavior (EnemyAttack by default) + BuffManager.</summary>
    static Enemy MakeEnemy(string name, string bossName, float hp, float minDamage, float maxDamage, float spawnTime,
        params Action[] actions)
    {
        var go = Prefab(name);
        // Only bosses, named by bossName, get the "Boss" tag.
        if (bossName != null)
        {
            go.tag = "Boss";
        }
        var enemy = MakeCharacter<Enemy>(go, ActionOwner.Enemy, 3);
        // The maximum spawn time is 1.5 times the minimum. For example, spawnTime 3 gives 3 to
        // 4.5, and 2.5 gives 2.5 to 3.75. Non-boss enemies get an empty enemyName.
        Fields(enemy, "defaultHp", hp, "defaultMinDamage", minDamage, "defaultMaxDamage", maxDamage,
            "minActionSpawnTime", spawnTime, "maxActionSpawnTime", spawnTime * 1.5f, "maxSpawnActionsCount", 4,
            "enemyName", bossName ?? "");
        // The params actions are the enemy's extra actions; EnemyAttack is always its default.
        Fields(go.AddComponent<BasicCharacterBehavior>(), "defaultAction", EnemyAttack, "actions", actions);
        go.AddComponent<BuffManager>();
        return enemy;
    }

    static Location MakeLocation(int index, string name, int level, int cost, Enemy[] enemies, Enemy boss)
    {
        // The background is a separate prefab with a SpriteRenderer, while backgroundImage is the
        // location's own image sprite.
        var background = Prefab(name + "_background");
        background.AddComponent<SpriteRenderer>().sprite = Sprite(name + "_background");
        // Each location takes a single boss, wrapped in a one-element array.
        return Fields(Prefab(name).AddComponent<Location>(), "locationIndex", index, "locationName", name,
            "locationLevel", level, "costToUnlock", cost, "backgroundPrefab", background,
            "backgroundImage", Sprite(name + "_image"), "enemies", enemies, "bosses", new[] { boss });
    }

    static void BuildEnemiesAndLocations()
    {
        // The forest is level 1 and free; the mountains are level 5 and cost 500 to unlock.
        Locations = new[]
        {
            MakeLocation(0, "location_forest", 1, 0,
                new[]
                {
                    MakeEnemy("Goblin", null, 40, 3, 7, 3, EnemyShield),
                    MakeEnemy("Wolf", null, 35, 4, 8, 3, EnemyBomb),
                },
                MakeEnemy("Antonidas", "Antonidas", 60, 4, 8, 2.5f, AntonidasSpecial, EnemyBomb)),
            MakeLocation(1, "location_mountains", 5, 500,
                new[]
                {
                    MakeEnemy("Troll", null, 50, 4, 8, 3, EnemyShield, EnemyBomb),
                    MakeEnemy("Harpy", null, 40, 5, 9, 2.5f, EnemyBomb),
                },
                MakeEnemy("Razelikh", "Razelikh", 70, 5, 9, 2.5f, RazelikhSpecial, EnemyShield)),
        };
        // Tutorial: a dummy that never attacks (its spawn time is never reached), an attacker to block, and
        // the last one, that TutorialGameController keeps alive until the combo.
        TutorialEnemies = new[]
        {
            MakeEnemy("TutorialDummy", null, 10, 1, 2, 100000),
            MakeEnemy("TutorialAttacker", null, 10, 1, 2, 1.5f),
            MakeEnemy("TutorialTarget", null, 10, 1, 2, 4),
        };
    }

    // ---------- abilities ----------

    /// <summary>
    /// Hero action prefabs (one per attack/spell ability) and AbilityBehaviour prefabs (one per passive),
    /// and for each ability the UsableAbility of its two levels (level 2 adds a HeroStats bonus).
    /// </summary>
    static void BuildAbilities()
    {
        // The dictionary is replaced on every rebuild, so its entries never point at destroyed
        // prefabs from before a reset.
        UsableAbilities = new Dictionary<string, UsableAbility[]>();
        foreach (var group in AbilityGroups)
        {
            foreach (var (key, type) in group.abilities)
            {
                var actions = new List<Action>();
                var behaviours = new List<AbilityBehaviour>();
                // The listed type decides the branch: Action types become action prefabs, and any
                // other type is added as an AbilityBehaviour on its own "_behaviour" prefab.
                if (typeof(Action).IsAssignableFrom(type))
                {
                    bool isDefault = DefaultAttacks.Contains(key);
                    bool spell = group.group == "group_spells";
                    // Default attacks get a spawn chance of 0, spells 0.25 and capped at one, and
                    // other attacks 0.3 with no cap. For example, heal_attack gets 0, heal gets
                    // 0.25 with a cap of 1, and charge gets 0.3.
                    actions.Add(MakeAction(key, type, isDefault ? 0f : spell ? 0.25f : 0.3f, "isDefaultAttack", isDefault,
                        "isLimitedByCount", spell, "maxSameActionsCount", spell ? 1 : 0));
                }
                else
                {
                    var go = Prefab(key + "_behaviour");
                    var behaviour = (AbilityBehaviour)go.AddComponent(type);
                    if (HasField(behaviour, "stats"))
                    {
                        // A HeroStats is added only for behaviours that declare a "stats" field.
                        Set(behaviour, "stats", go.AddComponent<HeroStats>());
                    }
                    TrySet(behaviour, "shieldEffect", DefenderEffect.GetComponent<ParticleSystem>());
                    behaviours.Add(behaviour);
                }
                // Both levels share the same action and behaviour lists; only level 2 gets a
                // bonus. Passive groups are checked first, so their empty actions list is never
                // indexed. For other groups the bonus depends on actions[0].ActionType: Damage
                // gives +2 min and +2 max damage, anything else +20 hp.
                UsableAbilities[key] = new[]
                {
                    MakeUsable(key + "_1", actions, behaviours, null),
                    MakeUsable(key + "_2", actions, behaviours,
                        group.passive ? new object[] { "comboDamage", 5f } :
                        actions[0].ActionType == ActionType.Damage ? new object[] { "minDamage", 2f, "maxDamage", 2f } :
                        new object[] { "hp", 20f }),
                };
            }
        }
    }

    static UsableAbility MakeUsable(string name, List<Action> actions, List<AbilityBehaviour> behaviours, object[] bonus)
    {
        var go = Prefab("usable_" + name);
        var usable = Fields(go.AddComponent<UsableAbility>(), "abilityActions", actions, "abilityBehaviours", behaviours);
        // Level 1 passes a null bonus, so its UsableAbility gets no HeroStats.
        if (bonus != null)
        {
            Set(usable, "heroStats", Fields(go.AddComponent<HeroStats>(), bonus));
        }
        return usable;
    }

    // ---------- UI prefabs ----------

    static void BuildUi()
    {
        var line = Prefab("DescriptionLine", true);
        // The line prefab carries its icon Image and Text as children, wired into DescriptionLine.
        DescriptionLine = Fields(line.AddComponent<DescriptionLine>(), "iconImage", Image("LineIcon", line.transform),
            "lineText", Text("LineText", line.transform));

        var group = Prefab("AbilityGroup", true);
        AbilityGroupUI = Fields(group.AddComponent<GroupOfAbilitiesUI>(), "groupText", Text("GroupNameText", group.transform));

        // The active and passive prefabs share one layout and differ only in name.
        ActiveAbilityUI = MakeAbilityUI("AbilityUI");
        PassiveAbilityUI = MakeAbilityUI("PassiveAbilityUI");
    }

    /// <summary>
    /// An AbilityUI prefab (Button, icon, level text, active mark, selection frame). The clones are all named
    /// "&lt;prefab name&gt;(Clone)": the player selects an ability by its name key (e.g. `click ability_heal`),
    /// which the host resolves to the active AbilityUI whose Ability.AbilityName is that key.
    /// </summary>
    static AbilityUI MakeAbilityUI(string name)
    {
        var go = Prefab(name, true);
        ((RectTransform)go.transform).sizeDelta = new Vector2(120, 120);
        go.AddComponent<Image>().sprite = Sprite("ability_slot");
        go.AddComponent<Button>();
        // The active mark and selection frame start inactive.
        return Fields(go.AddComponent<AbilityUI>(), "abilityIconImage", Image("AbilityIconImage", go.transform),
            "levelText", Text("AbilityLevelText", go.transform),
            "activeMark", Inactive(Image("ActiveMark", go.transform).gameObject),
            "selectedFrame", Inactive(Image("SelectedFrame", go.transform).gameObject));
    }
}
