// The host's input side: starts the game on the Unity stand-in and plays one command line at a time,
// as a player's taps, clicks and keys would reach Unity.
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    /// <summary>
    /// The order matters: the save folder exists first, Engine.Reset clears the previous run with
    /// this seed, then scenes are registered before CreateObjects is loaded. One Frame then lets
    /// that scene's objects start.
    /// </summary>
    public Player(string saveFolder, int seed)
    {
        System.IO.Directory.CreateDirectory(saveFolder);
        Engine.Reset(saveFolder, seed);
        Scenes.RegisterAll();
        Engine.LoadScene("CreateObjects");
        Engine.Frame();
    }

    /// <summary>
    /// This reflects Engine.QuitRequested; the quit command calls Application.Quit.
    /// </summary>
    public bool IsOver => Engine.QuitRequested;

    /// <summary>Plays one command: tap, click NAME, select NAME N, slide NAME V, key escape, wait SECONDS,
    /// pause, resume, screen, quit. Returns what the command prints.</summary>
    public string Do(string line)
    {
        // Runs of spaces are dropped, so "  click   X " and "click X" are the same command. A
        // blank line returns "" without running a frame.
        string[] words = line.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        switch (words[0])
        {
            case "tap":
                Engine.Tap();
                break;
            case "click":
                // Find may return null, hence the ?. call. An object found without a Button also
                // gives the "no active button" reply.
                Button button = Find(words[1])?.GetComponent<Button>();
                if (button == null)
                {
                    return "no active button " + words[1];
                }
                button.Press();
                break;
            case "select":
                Dropdown dropdown = Find(words[1])?.GetComponent<Dropdown>();
                if (dropdown == null)
                {
                    return "no active dropdown " + words[1];
                }
                // The index is assigned straight to the dropdown's value.
                dropdown.value = int.Parse(words[2]);
                break;
            case "slide":
                Slider slider = Find(words[1])?.GetComponent<Slider>();
                if (slider == null)
                {
                    return "no active slider " + words[1];
                }
                // The invariant culture makes "0.5" parse the same on any machine locale. The same
                // applies to wait below.
                slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "key":
                if (words[1] != "escape")
                {
                    return "unknown key " + words[1];
                }
                // Escape is the only key accepted; any other word returns "unknown key".
                Engine.PressKey(KeyCode.Escape);
                break;
            case "wait":
                // wait returns here and skips the single Engine.Frame at the end, because RunFor
                // advances time itself.
                Engine.RunFor(float.Parse(words[1], CultureInfo.InvariantCulture));
                return "";
            case "pause":
            case "resume":
                // "pause" passes true and "resume" passes false.
                Engine.SetApplicationPause(words[0] == "pause");
                break;
            case "screen":
                return Screen();
            case "quit":
                Application.Quit();
                return "";
            default:
                return "unknown command " + words[0];
        }
        // Every command that breaks out of the switch ends with one frame, so its effects show in
        // the next screen output.
        Engine.Frame();
        return "";
    }

    /// <summary>An active object by name; an ability's button also answers to the ability's name.</summary>
    static GameObject Find(string name)
    {
        // The ability fallback runs only when no active object has this exact name. AbilityUI
        // clones all share a "(Clone)" name, so they are matched by their Ability's AbilityName
        // instead.
        GameObject found = Engine.FindActive(name);
        if (found == null)
        {
            AbilityUI abilityUI = Object.FindObjectsOfType<AbilityUI>().FirstOrDefault(a => a.Ability != null && a.Ability.AbilityName == name);
            found = abilityUI != null ? abilityUI.gameObject : null;
        }
        return found;
    }

    static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        screen.AppendLine("scene " + Engine.CurrentSceneName);
        // Only objects active in the hierarchy are listed. Windows are picked purely by a name
        // ending in Window, Panel or Dialog.
        var active = Engine.AllGameObjects().Where(o => o.activeInHierarchy).ToList();
        var windows = active.Where(o => o.name.EndsWith("Window") || o.name.EndsWith("Panel") || o.name.EndsWith("Dialog")).Select(o => o.name);
        screen.AppendLine("windows: " + string.Join(", ", windows));
        foreach (GameObject o in active)
        {
            Text text = o.GetComponent<Text>();
            // A Text is printed only when it is enabled and non-empty.
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            {
                // an ability button's level text is named after its ability
                AbilityUI abilityUI = o.GetComponentInParent<AbilityUI>();
                string name = abilityUI != null && abilityUI.Ability != null ? abilityUI.Ability.AbilityName : o.name;
                screen.AppendLine($"  {name}: {text.text}");
            }
        }
        Hero hero = Object.FindObjectOfType<Hero>();
        BaseGameController game = Object.FindObjectOfType<BaseGameController>();
        // The hero and fight lines need both a Hero and a BaseGameController, so the camp scene
        // prints none of them.
        if (hero != null && game != null)
        {
            screen.AppendLine($"hero hp {hero.CurrentHp:F1}/{hero.MaxHp:F1}, combo {hero.CurrentSuperAbilityPoints}/{hero.RequiredPointsToSuperAbility}");
            if (game.Enemy != null)
            {
                screen.AppendLine($"enemy {game.Enemy.name} level {game.CurrentEnemyLevel} hp {game.Enemy.CurrentHp:F1}/{game.Enemy.MaxHp:F1}");
            }
            // Waiting for a tap is checked before paused, so a paused game still waiting for its
            // first tap reports "waiting for a tap".
            screen.AppendLine(game.IsTapToStart ? "waiting for a tap" : (game.IsGamePaused ? "paused" : "fighting"));
        }
        ActionPanelCursor cursor = Object.FindObjectOfType<ActionPanelCursor>();
        if (cursor != null)
        {
            screen.AppendLine($"cursor x {cursor.GetCurrentCursorPosition():F0}");
            foreach (Action action in Object.FindObjectsOfType<Action>())
            {
                float x = action.GetCurrentPosition();
                // Each action is printed with its x range from its position to position plus
                // width. For example, position 300 and width 100 prints "x 300..400".
                string state = action.IsAnimationPlaying() ? " (animating: a tap misses it)" : "";
                screen.AppendLine($"  {action.GetType().Name} ({action.ActionOwner}) x {x:F0}..{x + action.GetWidth():F0}{state}");
            }
        }
        // TrimEnd drops the newline that AppendLine leaves after the last line.
        return screen.ToString().TrimEnd();
    }
}
