/// <summary>
/// Tells whether an action belongs to the player or to an enemy.
/// </summary>
public enum ActionOwner
{
    Player,
    Enemy
}
