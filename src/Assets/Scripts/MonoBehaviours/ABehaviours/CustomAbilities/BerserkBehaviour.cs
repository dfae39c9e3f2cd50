/*
 * Raises the hero's action spawn-time multiplier as the hero loses health. Start subscribes to the
 * hero's health changes, and each change recomputes the multiplier and then the hero's stats.
 */
using UnityEngine;

public class BerserkBehaviour : AbilityBehaviour
{
    [SerializeField]
    private HeroStats stats;
    [SerializeField]
    private float spawnMultiplierFromLostHp = 0.5f;

    private Hero hero;

    public override HeroStats GetStats()
    {
        return stats;
    }

    private void SetBonusSpawnMultiplier()
    {
        // The multiplier grows with the fraction of health lost: at 40 of 100 HP with 0.5, it is
        // 0.5 * 0.6 + 1 = 1.3, and at full HP it is 1.
        stats.ActionSpawnTimeMultiplier = spawnMultiplierFromLostHp * (1f - (hero.CurrentHp / hero.MaxHp)) + 1f;
        Debug.Log(stats.ActionSpawnTimeMultiplier);
        hero.CalculateCurrentStats();
    }

    private void Start()
    {
        hero = FindObjectOfType<Hero>();
        hero.HpChangedEvent += SetBonusSpawnMultiplier;
        SetBonusSpawnMultiplier();
    }
}
