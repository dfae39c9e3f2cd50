/// <summary>
/// Buff contract: id, stacking, time-over and positive flags, duration, stats and type, plus Start
/// on a BuffManager and Remove.
/// </summary>
public interface IBuff
{
    string Id { get; }

    bool IsStacking { get; }

    bool IsTimeOver { get; }

    bool IsPositive { get; }

    float Duration { get; }

    HeroStats Stats { get; }

    BuffType Type { get; }

    void Start(BuffManager buffManager);

    void Remove();
}
