/// <summary>
/// Plain saved state of one ability: its id, its bought level and its selection flag.
/// </summary>
public class AbilityMemento
{
    public int Id { get; set; }

    public int Level { get; set; }

    public bool IsSelected { get; set; }
}
