using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Fight helpers: entering a fight, tapping a chosen action, and (for rule tests) a quiet panel.</summary>
public partial class Play
{
    public static Hero Hero => Game.Hero;
    public static Enemy Enemy => Game.Enemy;
    public static ActionPanel Panel => Find<ActionPanel>();
    public static ActionPanelCursor Cursor => Find<ActionPanelCursor>();
    /// <summary>
    /// Qualified with global:: so it does not resolve to System.Action.
    /// </summary>
    public static global::Action[] Actions => UnityEngine.Object.FindObjectsOfType<global::Action>();
    public static T[] Actives<T>(string name) where T : Component =>
        Engine.AllGameObjects().Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).ToArray();
    public static float Fill(string bar) => Active(bar + "Fill").GetComponent<UnityEngine.UI.Image>().fillAmount;

    /// <summary>Camp to fight through the location panel; waits for the hero to reach the enemy, taps if asked.</summary>
    public Play ToFight(bool tap = true)
    {
        Do("click StartButton");
        Do("click LocationStartButton");
        if (tap)
        {
            StartFight();
        }
        else
        {
            UntilTapToStart();
        }
        return this;
    }

    /// <summary>In a fight: waits until the game waits for a tap to start.</summary>
    public void UntilTapToStart(float seconds = 10)
    {
        Until(() => Game != null && Game.IsTapToStart, seconds);
    }

    /// <summary>In a fight: waits for a tap-to-start and taps (the tutorial's ok button in the tutorial).</summary>
    public void StartFight(float seconds = 10)
    {
        UntilTapToStart(seconds);
        // When the tutorial's ok button is showing, it is clicked instead of a plain tap.
        if (Active("TutorialOkButton") != null)
        {
            Do("click TutorialOkButton");
        }
        else
        {
            Do("tap");
        }
    }

    /// <summary>Kills the current enemy, takes the full heal upgrade and starts the fight with the next one.</summary>
    public void ToNextEnemy()
    {
        KillEnemy();
        // The upgrade panel has 3 s to appear after the kill.
        Until(() => Active("UpgradePanel") != null, 3);
        Do("click UpgradeFullHealButton");
        StartFight();
    }

    /// <summary>Sets the fight's enemy level (the property's setter is not public).</summary>
    public static void SetEnemyLevel(int level)
    {
        // Looked up by name at run time, so renaming the property breaks this only when it runs.
        typeof(BaseGameController).GetProperty("CurrentEnemyLevel").SetValue(Game, level);
    }

    /// <summary>Launches at the camp with these abilities (keys as in Prefabs.AbilityGroups) bought and selected in the save.</summary>
    public Play LaunchWith(params string[] abilities)
    {
        var groups = new List<GroupOfAbilitiesMemento>();
        // Ids count up across all groups in Prefabs.AbilityGroups order; two groups of three give
        // ids 1 to 3 and 4 to 6.
        int id = 1;
        foreach (var (group, _, list) in Prefabs.AbilityGroups)
        {
            var memento = new GroupOfAbilitiesMemento { GroupName = group, Abilities = new List<AbilityMemento>(), SelectedAbilities = new List<int>() };
            foreach (var (key, _) in list)
            {
                // A key found in no group is ignored without an error.
                bool on = abilities.Contains(key);
                // Abilities not asked for stay at level 0 and unselected.
                memento.Abilities.Add(new AbilityMemento { Id = id, Level = on ? 1 : 0, IsSelected = on });
                if (on)
                {
                    memento.SelectedAbilities.Add(id);
                }
                id++;
            }
            groups.Add(memento);
        }
        Save save = CampSave();
        save.AbilityManagerMemento = new AbilityManagerMemento { Groups = groups };
        return LaunchAtCamp(save);
    }

    /// <summary>Waits until the cursor is well inside a ready action that matches and over no ready action that does not, then taps.</summary>
    public global::Action Tap(Func<global::Action, bool> match, float seconds = 20)
    {
        var target = Aim(match, seconds);
        Do("tap");
        return target;
    }

    /// <summary>Waits until a tap now would hit only a ready action that matches; returns it.</summary>
    public global::Action Aim(Func<global::Action, bool> match, float seconds = 20)
    {
        global::Action target = null;
        Until(() =>
        {
            // With a cursor at x 100 and width 80, inner spans 130 to 150 and outer 70 to 210.
            Rect inner = CursorRect(-30);
            Rect outer = CursorRect(30);
            // Actions still animating count neither as a target nor as something to avoid.
            var ready = Actions.Where(a => !a.IsAnimationPlaying()).ToList();
            target = ready.FirstOrDefault(a => match(a) && inner.Overlaps(a.GetRect()));
            // The target is reassigned on every check, so the one returned is from the check that
            // passed.
            return Cursor.IsMoving && target != null && ready.All(a => match(a) || !outer.Overlaps(a.GetRect()));
        }, seconds);
        return target;
    }

    /// <summary>Waits until the cursor is well away from every action, then taps.</summary>
    public void Miss()
    {
        Until(() =>
        {
            Rect outer = CursorRect(30);
            return Cursor.IsMoving && !Actions.Any(a => outer.Overlaps(a.GetRect()));
        });
        Do("tap");
    }

    /// <summary>The cursor's rect, widened by margin on the left and right (narrowed when margin is negative).</summary>
    static Rect CursorRect(float margin)
    {
        Rect cursor = Cursor.GetCursorRect();
        // Y is fixed at 0, so only horizontal overlap counts.
        return new Rect(cursor.x - margin, 0, cursor.width + 2 * margin, cursor.height);
    }

    /// <summary>Taps every action the cursor meets (attacks, blocks), and fires the combo once it is full, until the current enemy (if any) dies.</summary>
    public void KillEnemy()
    {
        Enemy enemy = Enemy;
        // The enemy is read once, and hp below 1 counts as dead.
        while (enemy != null && enemy.CurrentHp >= 1)
        {
            // With the points full, a tap on no action fires the combo; 0.6 s lets it play out
            // before hp is checked again.
            if (Hero.CurrentSuperAbilityPoints >= Hero.RequiredPointsToSuperAbility)
            {
                Miss();
                Do("wait 0.6");
            }
            else
            {
                Tap(a => true);
            }
        }
    }

    /// <summary>Taps on nothing until the enemy's hits kill the hero.</summary>
    public void Die()
    {
        // No limit of its own; each Miss fails after its own 10 s.
        while (Hero.CurrentHp >= 1)
        {
            Miss();
        }
    }

    // ---------- rule tests: a quiet panel where the test places the actions and the cursor ----------

    /// <summary>Stops both characters' spawning, clears the panel and stops the cursor.</summary>
    public void Quiet()
    {
        // Spawning stops first so no new action appears after the panel is cleared.
        Hero.CharacterBehaviour.enabled = false;
        Enemy.CharacterBehaviour.enabled = false;
        Panel.DestroyAllActionsByOwner(ActionOwner.Player);
        Panel.DestroyAllActionsByOwner(ActionOwner.Enemy);
        Cursor.ResetAndStopMoving();
        // Unity destroys objects at the end of the frame, so a short wait lets the removals
        // finish.
        Do("wait 0.3");
    }

    /// <summary>Spawns this action prefab for its owner; returns it while it is still showing.</summary>
    public global::Action SpawnShowing(global::Action prefab)
    {
        // Snapshot before spawning; Single then requires exactly one new action.
        var before = Actions;
        // The cast gives both branches a common type.
        Assert.True(Panel.SpawnAction(prefab, prefab.ActionOwner == ActionOwner.Player ? (Character)Hero : Enemy, true));
        return Actions.Single(a => !before.Contains(a));
    }

    /// <summary>Spawns this action prefab for its owner and waits until it has shown.</summary>
    public global::Action Spawn(global::Action prefab)
    {
        var action = SpawnShowing(prefab);
        // 0.25 s lets the action finish showing before it is hit.
        Do("wait 0.25");
        return action;
    }

    /// <summary>The hero action prefab of an ability (by key, level 1).</summary>
    public static global::Action ActionOf(string ability) => Prefabs.UsableAbilities[ability][0].AbilityActions[0];

    /// <summary>The hero action of an ability (by key) spawned on the panel.</summary>
    public global::Action Spawn(string ability) => Spawn(ActionOf(ability));

    /// <summary>Puts the (stopped) cursor over the action and taps.</summary>
    public void Hit(global::Action action)
    {
        ((RectTransform)Cursor.transform).anchoredPosition = new Vector2(action.GetCurrentPosition() + 10, 0);
        Do("tap");
    }

    /// <summary>Puts the (stopped) cursor where no action is and taps.</summary>
    public void HitNothing()
    {
        // Steps of 10 from x 30; each spot is tested with a span from x minus 50 to x plus 70.
        for (float x = 30; x < Panel.Width; x += 10)
        {
            Rect cursor = new Rect(x - 50, 0, 120, 100);
            if (!Actions.Any(a => cursor.Overlaps(a.GetRect())))
            {
                ((RectTransform)Cursor.transform).anchoredPosition = new Vector2(x, 0);
                Do("tap");
                return;
            }
        }
        // Reached only when every spot overlaps some action.
        Assert.Fail("no free spot on the panel");
    }

    /// <summary>Heals the enemy to full, spawns the action (or the ability's), hits it; returns the enemy's hp lost.</summary>
    public float DamageOf(string ability) => DamageOf(ActionOf(ability));

    public float DamageOf(global::Action prefab)
    {
        // Full health first so a low enemy hp does not cap the measured damage.
        Enemy.MakeHeal(Enemy.MaxHp);
        var action = Spawn(prefab);
        // Read after the spawn, so only the hit's loss is counted.
        float hp = Enemy.CurrentHp;
        Hit(action);
        return hp - Enemy.CurrentHp;
    }
}
