using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the example does (same scenes, same input commands) on a fresh save folder.</summary>
public partial class Play
{
    /// <summary>
    /// A fresh folder per instance, so each test starts with no save from another test.
    /// </summary>
    public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "cq-test-" + Guid.NewGuid().ToString("N"));
    public Player Player;

    public string SavePath => Path.Combine(SaveFolder, "save.xml");

    /// <summary>Launches the game; with a save written first when one is given.</summary>
    public Play Launch(Save save = null, int seed = 7)
    {
        // Without a save, nothing is written and the player reads whatever the folder already
        // holds, which is how a relaunch sees the previous run's save.
        if (save != null)
        {
            Directory.CreateDirectory(SaveFolder);
            // Create replaces any earlier save file rather than appending to it.
            using (FileStream file = new FileStream(SavePath, FileMode.Create))
            {
                new XmlSerializer(typeof(Save)).Serialize(file, save);
            }
        }
        Player = new Player(SaveFolder, seed);
        return this;
    }

    public Save ReadSave()
    {
        using (FileStream file = new FileStream(SavePath, FileMode.Open))
        {
            return (Save)new XmlSerializer(typeof(Save)).Deserialize(file);
        }
    }

    public string Do(string command) => Player.Do(command);

    /// <summary>Runs frames until the condition holds; fails after this many seconds of game frames.</summary>
    public void Until(Func<bool> condition, float seconds = 10)
    {
        // Rounded up so a fraction of a step still gets a frame; with a step of 0.02 s, 3 s gives
        // 150 frames.
        int frames = (int)Math.Ceiling(seconds / Engine.FrameStep);
        // The condition is checked before each frame, so no frame runs when it already holds.
        for (int i = 0; i < frames && !condition(); i++)
        {
            Engine.Frame();
        }
        // Checked again after the last frame, so a condition met on the final frame still passes.
        Assert.True(condition(), "condition not met within " + seconds + " s");
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static BaseGameController Game => Find<BaseGameController>();

    public static GameObject Active(string name) => Engine.FindActive(name);

    public static string TextOf(string name) => Active(name).GetComponent<UnityEngine.UI.Text>().text;

    public void NoExceptions()
    {
        // Compared as strings so a failure lists every exception's text.
        Assert.Empty(Engine.Exceptions.Select(e => e.ToString()));
    }
}
