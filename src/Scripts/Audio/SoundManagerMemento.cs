/// <summary>
/// Sound manager memento for saving and loading game
/// </summary>
public class SoundManagerMemento
{
    /// <summary>
    /// is sound muted
    /// </summary>
    public bool IsSoundOn { get; set; }

    /// <summary>
    /// value of how mach decrease all audio volume
    /// </summary>
    public float SoundModificator { get; set; }

}
