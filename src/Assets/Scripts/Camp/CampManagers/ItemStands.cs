/// <summary>
/// Three places for items: two weapon stands and one shield stand.
/// </summary>
public enum ItemStands
{
    FirstWeaponStand,
    SecondWeaponStand,
    ShieldStand
}
