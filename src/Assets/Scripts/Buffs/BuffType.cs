/// <summary>
/// Two kinds of buff: a stat buff or poison.
/// </summary>
public enum BuffType
{
    statBuff,
    poison
}
