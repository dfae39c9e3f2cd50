/*
 * A player attack that deals the hero's character damage and puts a poison debuff on the enemy,
 * sized from the hero's minimum damage. It shows the weapon effect, damage text, animation and
 * sound. It does nothing without an enemy.
 */
using UnityEngine;

public class PoisonAttackAction : Action
{
    [SerializeField]
    protected AudioClip attackSound;
    [SerializeField]
    protected float interval = 1f;
    [SerializeField]
    protected float minDamageMultiplierWithOneTick = 0.05f;
    [SerializeField]
    protected int duration = 3;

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

    public override bool OnDestroyTry(bool isForceDestroy)
    {
        return true;
    }

    public override bool OnClickAction()
    {
        if (gameController.Enemy != null)
        {
            // The enemy is held locally, so every later step in this call works on the same enemy.
            Enemy enemy = gameController.Enemy;
            float dmg = gameController.Hero.CharacterDamage;
            // The total poison is minimum damage times the per-tick multiplier times the tick
            // count. For 20 min damage, 0.05, duration 3 and interval 1 it is 20 * 0.05 * 3 = 3.
            // duration / interval is float division because interval is a float.
            gameController.Enemy.BuffManager.AddBuff(new PoisonDebuff(interval, gameController.Hero.MinDamage * minDamageMultiplierWithOneTick * (duration / interval), duration));
            Weapon weapon = gameController.Hero.Weapon;

            if (weapon != null)
            {
                weapon.CreateEffectOnAttack(enemy.transform.position);
            }
            FloatingTextManager.Instance.CreateFloatingTextAt(dmg.ToString("F1"), enemy.FloatingTextSpawnPos);
            enemy.MakeDamage(dmg);
            gameController.Hero.AttackAnimation();
            // play sound
            gameController.AudioSource.PlayOneShot(attackSound);
        }
        return true;
    }
}
