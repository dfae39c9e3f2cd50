/// <summary>
/// languages of the game, in the order of the strings file columns
/// </summary>
public enum GameLanguages
{
    English,
    Russian
}
