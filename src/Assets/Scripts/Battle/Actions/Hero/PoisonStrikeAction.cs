/*
 * A hero tile that hits for the hero's MinDamage and attaches a PoisonDebuff to the enemy's
 * BuffManager. With no enemy, a click does nothing. Click and destroy attempts both return true.
 */
using UnityEngine;

public class PoisonStrikeAction : Action
{
    [SerializeField] protected AudioClip attackSound;
    [SerializeField] protected float poisonMaxDamageMultiplier = 0.7f;
    [SerializeField] protected float duration = 3f;
    [SerializeField] protected float interval = 1f;
 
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
            Enemy enemy = gameController.Enemy;
            // The debuff's damage argument comes from MaxDamage: MaxDamage 20 with 0.7 passes 14.
            // How that amount is spread over interval and duration is up to PoisonDebuff.
            float damage = gameController.Hero.MaxDamage * poisonMaxDamageMultiplier;

            float clickDamage = gameController.Hero.MinDamage;
            // Arguments go in the order interval, damage, duration.
            gameController.Enemy.BuffManager.AddBuff(new PoisonDebuff(interval, damage, duration));
            
            Weapon weapon = gameController.Hero.Weapon;
            if(weapon != null) weapon.CreateEffectOnAttack(enemy.transform.position);

            // The floating text shows only the immediate MinDamage hit, not the poison.
            FloatingTextManager.Instance.CreateFloatingTextAt(clickDamage.ToString("F1"), enemy.FloatingTextSpawnPos);
            enemy.MakeDamage(clickDamage);
            gameController.Hero.AttackAnimation();
            gameController.AudioSource.PlayOneShot(attackSound);
        }
        return true;
    }
    #endregion
}
