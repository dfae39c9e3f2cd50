/// <summary>
/// Quest q targets enemy level 5q and pays (1+e)·e+50 gold for target e, so quest 1 pays 80.
/// </summary>
public static class QuestManager
{
    static int questStep = 5;

    public static int GetQuestGold(int questLevel)
    {
        int enemyLevel = GetEnemyLevel(questLevel);
        int questGold = ((1 + enemyLevel) * enemyLevel / 2 * 2) + 50;
        return questGold;
    }

    public static int GetEnemyLevel(int questLevel)
    {
        return questLevel * questStep;
    }
}
