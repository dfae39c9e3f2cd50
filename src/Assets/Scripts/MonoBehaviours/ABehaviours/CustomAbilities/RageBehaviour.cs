/*
 * Boosts the hero's damage while the current enemy is below a health threshold. Start subscribes
 * to enemy creation. Each new enemy is then hooked for hits and death, and both creation and death
 * reset the boost.
 */
using UnityEngine;

public class RageBehaviour : AbilityBehaviour
{
    [SerializeField]
    private HeroStats stats;
    [SerializeField]
    private float minLimitOfEnemyHpPercent = .3f;
    [SerializeField]
    private float bonusDamage = 0.3f;

    private BaseGameController gameController;

    public override HeroStats GetStats()
    {
        return stats;
    }

    private void EnemyCreated(Enemy enemy)
    {
        // Subscriptions are made per enemy, and ClearStats runs right away so that a boost from
        // the previous enemy does not carry over.
        enemy.DieEvent += ClearStats;
        enemy.DamageTakenEvent += SetBonusDamage;
        ClearStats();
    }

    private void SetBonusDamage(float damage)
    {
        if (gameController.Enemy == null) return;
        // Checked after each hit on the enemy: with a 0.3 threshold and 0.3 bonus, an enemy at 25
        // of 100 HP sets both damage multipliers to 1.3.
        if ((gameController.Enemy.CurrentHp / gameController.Enemy.MaxHp) < minLimitOfEnemyHpPercent)
        {
            stats.MinDamageMultiplayer = 1 + bonusDamage;
            stats.MaxDamageMultiplayer = 1 + bonusDamage;
            gameController.Hero.CalculateCurrentStats();
        }
    }

    private void ClearStats()
    {
        stats.ResetStats();
        gameController.Hero.CalculateCurrentStats();
    }

    private void Start()
    {
        gameController = FindObjectOfType<BaseGameController>();
        gameController.EnemyCreatedEvent += EnemyCreated;
    }
}
