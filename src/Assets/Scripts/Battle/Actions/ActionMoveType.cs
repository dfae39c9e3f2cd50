/// <summary>
/// Two move kinds for an action: RandomPosition and MovingFromTheEnd.
/// </summary>
public enum ActionMoveType
{
    RandomPosition,
    MovingFromTheEnd
}
