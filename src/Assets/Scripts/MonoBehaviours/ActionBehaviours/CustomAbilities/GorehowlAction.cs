/*
 * A player damage action that hits the current enemy for a multiple of the hero's maximum damage
 * and heals the hero when that hit is enough to kill. On the way it shows the weapon effect,
 * floating texts, the attack animation and a sound. It does nothing when there is no enemy.
 */
using UnityEngine;

public class GorehowlAction : Action
{
    [SerializeField]
    protected AudioClip attackSound;
    [SerializeField]
    protected float maxDamageMultiplier = 2f;
    [SerializeField]
    protected float healMultiplier = 0.4f;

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
            // settings
            float dmg = gameController.Hero.MaxDamage * maxDamageMultiplier;
            // The weapon is optional; without one only the hit effect is skipped.
            Weapon weapon = gameController.Hero.Weapon;

            if (weapon != null)
            {
                weapon.CreateEffectOnAttack(gameController.Enemy.transform.position);
            }

            // The lethal check uses the damage before it is applied. For an enemy at 35 HP and
            // hero max damage 20 with multiplier 2, the hit is 40, so the hero heals 0.4 of max
            // HP, which is 40 for 100 max HP.
            if (gameController.Enemy.CurrentHp <= dmg)
            {
                float heal = gameController.Hero.MaxHp * healMultiplier;
                FloatingTextManager.Instance.CreateGreenFloatingTextAt(heal.ToString("F1"), gameController.Hero.FloatingTextSpawnPos);
                gameController.Hero.MakeHeal(heal);
            }
            // Damage is applied only after the heal check, so that check saw the enemy's HP before
            // the hit.
            FloatingTextManager.Instance.CreateRareFloatingTextAt(dmg.ToString("F1"), gameController.Enemy.FloatingTextSpawnPos);
            gameController.Enemy.MakeDamage(dmg);
            gameController.Hero.AttackAnimation();
            // play sound
            gameController.AudioSource.PlayOneShot(attackSound);
        }
        return true;
    }
}
