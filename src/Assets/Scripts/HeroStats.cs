/*
 * Holds one set of hero combat and pacing numbers as an inspector-configured component, and
 * combines such sets into a running total. ResetStats puts an instance into an identity state:
 * counts, damages, upgrade levels and resist at zero, every multiplier at one, and an empty crit
 * list. AddStats then folds another set into this one in place, summing the additive values and
 * multiplying the multipliers. Calling ResetStats once and then AddStats for each source builds
 * the combined total. The properties are plain pass-throughs to the serialized fields and do no
 * checking of ranges.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroStats : MonoBehaviour
{
    public int SpawnActionsCountAtBegin
    {
        get { return spawnActionsCountAtBegin; }
        set { spawnActionsCountAtBegin = value; }
    }

    public int RequiredPointsToSuperAbility
    {
        get { return requiredPointsToSuperAbility; }
        set { requiredPointsToSuperAbility = value; }
    }

    public int AddPointsPerActive
    {
        get { return addPointsPerActive; }
        set { addPointsPerActive = value; }
    }

    public float ComboDamage
    {
        get { return comboDamage; }
        set { comboDamage = value; }
    }

    public float MinDamage
    {
        get { return minDamage; }
        set { minDamage = value; }
    }

    public float MaxDamage
    {
        get { return maxDamage; }
        set { maxDamage = value; }
    }

    public float Hp
    {
        get { return hp; }
        set { hp = value; }
    }

    public int MaxSpawnActionsCount
    {
        get { return maxSpawnActionsCount; }
        set { maxSpawnActionsCount = value; }
    }

    public float MinActionSpawnTime
    {
        get { return minActionSpawnTime; }
        set { minActionSpawnTime = value; }
    }

    public float MaxActionSpawnTime
    {
        get { return maxActionSpawnTime; }
        set { maxActionSpawnTime = value; }
    }

    public int HpLvlUpgrade
    {
        get { return hpLvlUpgrade; }
        set { hpLvlUpgrade = value; }
    }

    public int MinDamageLvlUpgrade
    {
        get { return minDamageLvlUpgrade; }
        set { minDamageLvlUpgrade = value; }
    }

    public int MaxDamageLvlUpgrade
    {
        get { return maxDamageLvlUpgrade; }
        set { maxDamageLvlUpgrade = value; }
    }

    public int ComboDamageLvlUpgrade
    {
        get { return comboDamageLvlUpgrade; }
        set { comboDamageLvlUpgrade = value; }
    }

    public float DamageResist
    {
        get { return damageResist; }
        set { damageResist = value; }
    }

    public float ActionSpawnTimeMultiplier
    {
        get { return actionSpawnTimeMultiplier; }
        set { actionSpawnTimeMultiplier = value; }
    }

    public float HealPowerMultiplayer
    {
        get { return healPowerMultiplayer; }
        set { healPowerMultiplayer = value; }
    }

    public float MinDamageMultiplayer
    {
        get { return minDamageMultiplayer; }
        set { minDamageMultiplayer = value; }
    }

    public float MaxDamageMultiplayer
    {
        get { return maxDamageMultiplayer; }
        set { maxDamageMultiplayer = value; }
    }

    public float ComboDamageMultiplayer
    {
        get { return comboDamageMultiplayer; }
        set { comboDamageMultiplayer = value; }
    }

    public float HpMultiplayer
    {
        get { return hpMultiplayer; }
        set { hpMultiplayer = value; }
    }

    public float BossDamageMultiplayer
    {
        get { return bossDamageMultiplayer; }
        set { bossDamageMultiplayer = value; }
    }

    public float GoldIncomeMultiplayer
    {
        get { return goldIncomeMultiplayer; }
        set { goldIncomeMultiplayer = value; }
    }

    /// <summary>
    /// The setter stores the list it is given, and AddStats appends into whatever list is stored
    /// here, so handing another instance's list to this setter makes later AddStats calls grow
    /// both.
    /// </summary>
    public List<CritStat> Crits
    {
        get { return crits; }
        set { crits = value; }
    }

    [SerializeField]
    private float minDamage;
    [SerializeField]
    private float maxDamage;
    [SerializeField]
    private float hp;
    [SerializeField]
    private int maxSpawnActionsCount;
    [SerializeField]
    private float minActionSpawnTime;
    [SerializeField]
    private float maxActionSpawnTime;
    [SerializeField]
    private int spawnActionsCountAtBegin;
    [SerializeField]
    private int requiredPointsToSuperAbility;
    [SerializeField]
    private int addPointsPerActive;
    [SerializeField]
    private float comboDamage;

    /// <summary>
    /// Integer upgrade levels, summed by AddStats like the other additive values.
    /// </summary>
    [SerializeField]
    private int hpLvlUpgrade;
    [SerializeField]
    private int minDamageLvlUpgrade;
    [SerializeField]
    private int maxDamageLvlUpgrade;
    [SerializeField]
    private int comboDamageLvlUpgrade;

    /// <summary>
    /// Added rather than multiplied when sets are combined, so resist from several sources stacks
    /// linearly: 0.1 and 0.15 give 0.25.
    /// </summary>
    [SerializeField]
    private float damageResist;

    /// <summary>
    /// Multipliers default to 1 because AddStats combines them by product, and 1 leaves a total
    /// unchanged. For example, 1.2 and 1.5 give 1.8. A 0 in any added set zeroes that total until
    /// ResetStats runs again.
    /// </summary>
    [SerializeField]
    private float actionSpawnTimeMultiplier = 1;
    [SerializeField]
    private float healPowerMultiplayer = 1;
    [SerializeField]
    private float minDamageMultiplayer = 1;
    [SerializeField]
    private float maxDamageMultiplayer = 1;
    [SerializeField]
    private float comboDamageMultiplayer = 1;
    [SerializeField]
    private float hpMultiplayer = 1;
    [SerializeField]
    private float bossDamageMultiplayer = 1;
    [SerializeField]
    private float goldIncomeMultiplayer = 1;

    [SerializeField]
    private List<CritStat> crits;

    /// <summary>
    /// Restores the identity state that AddStats builds from. Crits gets a fresh list rather than
    /// having the old one cleared, so a list that another holder still references is left
    /// untouched.
    /// </summary>
    public void ResetStats()
    {
        SpawnActionsCountAtBegin = 0;
        RequiredPointsToSuperAbility = 0;
        AddPointsPerActive = 0;
        ComboDamage = 0f;
        MinDamage = 0f;
        MaxDamage = 0f;
        Hp = 0f;
        MaxSpawnActionsCount = 0;
        MinActionSpawnTime = 0f;
        MaxActionSpawnTime = 0f;
        HpLvlUpgrade = 0;
        MinDamageLvlUpgrade = 0;
        MaxDamageLvlUpgrade = 0;
        ComboDamageLvlUpgrade = 0;
        DamageResist = 0f;
        ActionSpawnTimeMultiplier = 1f;
        HealPowerMultiplayer = 1f;
        MinDamageMultiplayer = 1f;
        MaxDamageMultiplayer = 1f;
        ComboDamageMultiplayer = 1f;
        HpMultiplayer = 1f;
        BossDamageMultiplayer = 1f;
        GoldIncomeMultiplayer = 1f;
        Crits = new List<CritStat>();
    }

    /// <summary>
    /// Requires stats to be non-null and this instance's Crits to be non-null. ResetStats
    /// guarantees the second condition, so call it before the first AddStats. Only the multiplier
    /// group uses *=; every other numeric value is summed.
    /// </summary>
    public void AddStats(HeroStats stats)
    {
        SpawnActionsCountAtBegin += stats.SpawnActionsCountAtBegin;
        RequiredPointsToSuperAbility += stats.RequiredPointsToSuperAbility;
        AddPointsPerActive += stats.AddPointsPerActive;
        ComboDamage += stats.ComboDamage;
        MinDamage += stats.MinDamage;
        MaxDamage += stats.MaxDamage;
        Hp += stats.Hp;
        MaxSpawnActionsCount += stats.MaxSpawnActionsCount;
        MinActionSpawnTime += stats.MinActionSpawnTime;
        MaxActionSpawnTime += stats.MaxActionSpawnTime;
        HpLvlUpgrade += stats.HpLvlUpgrade;
        MinDamageLvlUpgrade += stats.MinDamageLvlUpgrade;
        MaxDamageLvlUpgrade += stats.MaxDamageLvlUpgrade;
        ComboDamageLvlUpgrade += stats.ComboDamageLvlUpgrade;
        DamageResist += stats.DamageResist;
        ActionSpawnTimeMultiplier *= stats.ActionSpawnTimeMultiplier;
        HealPowerMultiplayer *= stats.HealPowerMultiplayer;
        MinDamageMultiplayer *= stats.MinDamageMultiplayer;
        MaxDamageMultiplayer *= stats.MaxDamageMultiplayer;
        ComboDamageMultiplayer *= stats.ComboDamageMultiplayer;
        HpMultiplayer *= stats.HpMultiplayer;
        BossDamageMultiplayer *= stats.BossDamageMultiplayer;
        GoldIncomeMultiplayer *= stats.GoldIncomeMultiplayer;
        // Appends the other set's crit entries after the existing ones, so the order in the list
        // follows the order of AddStats calls.
        Crits.AddRange(stats.Crits);
    }
}
