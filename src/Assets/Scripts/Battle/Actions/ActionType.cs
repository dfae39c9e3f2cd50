/// <summary>
/// Four kinds of action: damage, heal, spell and special.
/// </summary>
public enum ActionType
{
    Damage,
    Heal,
    Spell,
    Special
}
