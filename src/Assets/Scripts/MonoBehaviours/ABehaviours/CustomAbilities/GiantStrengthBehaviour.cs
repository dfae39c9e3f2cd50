/*
 * Gives the hero bonus minimum damage in proportion to max HP, recomputed whenever the HP upgrade
 * level changes.
 */
using UnityEngine;

public class GiantStrengthBehaviour : AbilityBehaviour
{
    [SerializeField]
    private HeroStats stats;
    [SerializeField]
    private float minDmgMultiplierFromMaxHp = 0.005f;

    private Hero hero;

    public override HeroStats GetStats()
    {
        return stats;
    }

    private void SetBonusMinDamage()
    {
        // With 0.005 and 400 max HP the bonus is 2; the hero's stats are recalculated next so that
        // the value takes effect.
        stats.MinDamage = hero.MaxHp * minDmgMultiplierFromMaxHp;
        hero.CalculateCurrentStats();
    }

    private void Start()
    {
        hero = FindObjectOfType<Hero>();
        hero.HpLevelUpgradeChangedEvent += SetBonusMinDamage;
        SetBonusMinDamage();
    }
}
