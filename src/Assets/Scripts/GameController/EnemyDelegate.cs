/// <summary>
/// Callback type that takes one Enemy and returns nothing.
/// </summary>
public delegate void EnemyDelegate(Enemy enemy);
