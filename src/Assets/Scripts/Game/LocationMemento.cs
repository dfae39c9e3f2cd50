/// <summary>
/// Saved state of one location: its name key, best score and purchase flag.
/// </summary>
public class LocationMemento
{
    public string Name { get; set; }

    public int BestScore { get; set; }

    public bool IsBought { get; set; }
}
