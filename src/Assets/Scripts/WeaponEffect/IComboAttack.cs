/*
 * Combo attack contract: damage, a stop time, and a coroutine run against an Enemy.
 */
using System.Collections;

public interface IComboAttack
{
    float ComboAttackDamage { get; }

    float TimeToStopWhenComboAttack { get; }

    IEnumerator UseAbility(Enemy enemy);
}
