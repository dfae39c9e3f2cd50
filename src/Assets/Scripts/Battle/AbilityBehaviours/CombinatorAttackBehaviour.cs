/*
 * Adds combo bonus damage to default attacks. Awake finds the scene's Hero and subscribes to its
 * PreAttackEvent, and each default-attack action rolls for a bonus equal to SuperAbilityDamage
 * times bonusComboDamageModificator.
 */
using UnityEngine;

public class CombinatorAttackBehaviour : AbilityBehaviour
{
    private Hero hero;
    [SerializeField] private float chanceToMakeBonusDamage = 0.1f;
    [SerializeField] private float bonusComboDamageModificator = 0.1f;

   #region Methods
    public override HeroStats GetStats()
    {
        return null;
    }

    private void AddBonusDamage(Action action)
    {
        if(!action.IsDefaultAttack)
            return;
        // The roll passes when it is at or below the chance, so 0.1 procs about one time in ten;
        // the bonus is added to whatever PreAttackBonusDamage already holds.
        if(chanceToMakeBonusDamage >= Random.Range(0f, 1f))
        {
            float bonusDamage = hero.SuperAbilityDamage * bonusComboDamageModificator;
            hero.PreAttackBonusDamage += bonusDamage;
        }
    }

    private void Awake()
    {
        hero = FindObjectOfType<Hero>();

        hero.PreAttackEvent += AddBonusDamage;
    }
    #endregion
}
