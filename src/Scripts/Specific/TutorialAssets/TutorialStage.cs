/// <summary>
/// stages of the tutorial, in the order they are passed
/// </summary>
public enum TutorialStage
{
    HeroActions,
    BlockEnemyActions,
    WinBlockEnemy,
    GetCombo,
    MakeCombo
}
