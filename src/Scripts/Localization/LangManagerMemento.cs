/// <summary>
/// Lang manager memento for saving and loading game
/// </summary>
public class LangManagerMemento
{
    /// <summary>
    /// chosen language
    /// </summary>
    public GameLanguages Language { get; set; }
}
