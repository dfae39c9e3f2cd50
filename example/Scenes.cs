using UnityEngine;
using static SceneKit;

/// <summary>Registers the scene builders (registration order = scene index) and holds what several scenes share.</summary>
public static class Scenes
{
    public static void RegisterAll()
    {
        Engine.RegisterScene("CreateObjects", CreateObjectsScene.Build);
        Engine.RegisterScene("Base", BaseScene.Build);
        Engine.RegisterScene("Fight", FightScene.Build);
        Engine.RegisterScene("Tutorial", TutorialScene.Build);
        // Script Execution Order (Project Settings): a legendary weapon works out its damage, and the hero's
        // behaviour gathers the selected abilities' stats, before the hero first calculates its stats.
        Engine.SetExecutionOrder(typeof(LegendaryItem), -200);
        Engine.SetExecutionOrder(typeof(HeroBehavior), -100);
    }

    /// <summary>The AudioSource tagged "MainAudio" (game sounds).</summary>
    public static AudioSource MainAudio()
    {
        return Tagged(Go("MainAudio"), "MainAudio").AddComponent<AudioSource>();
    }

    /// <summary>The loading panel (CanvasGroup) that scene-loading buttons show.</summary>
    public static LoadingPanel LoadingPanel(Transform canvas)
    {
        var panel = Ui("LoadingPanel", canvas, 1920, 1080);
        panel.AddComponent<CanvasGroup>();
        return panel.AddComponent<LoadingPanel>();
    }
}
