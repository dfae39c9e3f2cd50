using UnityEngine;
using static SceneKit;

/// <summary>
/// The tutorial: the shared battle parts with TutorialGameController (three tutorial enemies; the hero starts
/// without combo points adding, the controller turns it on at the GetCombo stage), the tutorial view (ok panel,
/// stage text, combo message) and the finished panel, whose button loads the camp.
/// </summary>
public static class TutorialScene
{
    public static void Build()
    {
        var (canvas, enemies) = FightScene.BuildBattle(true);

        var finished = Popup(Panel("TutorialFinishedPanel", canvas, false, 800, 400));
        Fields(Button("TutorialFinishedButton", finished.transform).gameObject.AddComponent<LoadSceneByName>(), "sceneName", "Base");
        Fields(Go<TutorialGameController>("TutorialGameController"), "enemies", Prefabs.TutorialEnemies,
            "enemyMovingSpeed", 2f, "enemySpawnParent", enemies, "tutorialFinishedPanel", finished);

        var view = Ui("TutorialView", canvas, 1000, 400).transform;
        var okPanel = Panel("TutorialOkPanel", view, false, 600, 200);
        // TutorialView only shows and hides the combo message (art: a blank placeholder).
        var comboMessage = Ui("ComboMessage", view, 600, 100);
        Fields(view.gameObject.AddComponent<TutorialView>(), "okPanel", okPanel, "okButton", Button("TutorialOkButton", okPanel.transform),
            "tutorialText", Text("TutorialText", view, "", 800), "comboMessage", comboMessage);
    }
}
