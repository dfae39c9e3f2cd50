/// <summary>
/// Names three groups of actions: hero actions, enemy actions and special actions.
/// </summary>
public enum ActionExecuteGroupOrder
{
    HeroActions,
    EnemyActions,
    SpecialActions
}
