/*
 * A hero attack tile that may crit. A click with an enemy present rolls once and deals either
 * CharacterDamage or a multiplied amount. The result is shown as rare or normal floating text.
 * Click and destroy attempts both return true.
 */
using UnityEngine;

public class CriticalAttackAction : Action
{
    [SerializeField] protected AudioClip attackSound;
    [SerializeField] protected float critChance = 0.2f;
    [SerializeField] protected float damageMultiplier = 1.6f;
   
    #region Properties

    public override ActionMoveType ActionMoveType
    {
        get
        {
            return ActionMoveType.RandomPosition;
        }
    }

    public override ActionOwner ActionOwner
    {
        get
        {
            return ActionOwner.Player;
        }
    }

    public override ActionType ActionType
    {
        get
        {
            return ActionType.Damage;
        }
    }

    public override ActionExecuteGroupOrder ActionExecuteGroupOrder
    {
        get
        {
            return ActionExecuteGroupOrder.HeroActions;
        }
    }

    #endregion

    #region Methods

    public override bool OnDestroyTry(bool isForceDestroy)
    {
        return true;
    }

    public override bool OnClickAction()
    {
        if(gameController.Enemy != null)
        {
            float damage;

            // Random.Range on floats includes both ends, so the roll succeeds when it lands at or
            // below critChance, about a 20% chance with the default. A crit on CharacterDamage 10
            // with multiplier 1.6 deals 16 and uses the rare text style.
            if(critChance >= Random.Range(0f, 1f))
            {
                damage = gameController.Hero.CharacterDamage * damageMultiplier;
                FloatingTextManager.Instance.CreateRareFloatingTextAt(damage.ToString("F1"), gameController.Enemy.FloatingTextSpawnPos);
            }
            else
            {
                damage = gameController.Hero.CharacterDamage;
                FloatingTextManager.Instance.CreateFloatingTextAt(damage.ToString("F1"), gameController.Enemy.FloatingTextSpawnPos);
            }

            // The weapon effect, damage, animation and sound follow in the same order for both
            // branches.
            Weapon weapon = gameController.Hero.Weapon;
            if(weapon != null) weapon.CreateEffectOnAttack(gameController.Enemy.transform.position);
            gameController.Enemy.MakeDamage(damage);
            gameController.Hero.AttackAnimation();
            gameController.AudioSource.PlayOneShot(attackSound);
        }
        return true;
    }
    #endregion
}
