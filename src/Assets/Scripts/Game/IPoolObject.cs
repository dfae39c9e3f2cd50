/// <summary>
/// Pooled object contract: an Id, plus OnCreate and OnPush callbacks.
/// </summary>
public interface IPoolObject
{
    string Id { get; }

    void OnCreate();

    void OnPush();
}
