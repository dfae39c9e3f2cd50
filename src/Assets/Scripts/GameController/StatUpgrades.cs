/// <summary>
/// The five stat upgrades that UpgradePanel passes to BaseGameController.UpgradeStat.
/// </summary>
public enum StatUpgrades
{
    MaxHp,
    MinDmg,
    MaxDmg,
    FullHeal,
    ComboDamage
}
