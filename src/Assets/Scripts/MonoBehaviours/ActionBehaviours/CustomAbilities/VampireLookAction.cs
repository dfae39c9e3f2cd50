/*
 * A player action that deals no direct damage. It stuns the enemy and gives the hero a buff, both
 * for the same duration. It shows the weapon effect, the block animation and a sound. It does
 * nothing when there is no enemy.
 */
using UnityEngine;

public class VampireLookAction : Action
{
    [SerializeField]
    protected AudioClip stunSound;
    [SerializeField]
    protected float duration = 1f;
    [SerializeField]
    protected float healMultiplier = 0.02f;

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
            gameController.Enemy.Stun(duration);
            // The buff gets the same duration as the stun, so by default both last one second.
            // healMultiplier is 0.02.
            gameController.Hero.BuffManager.AddBuff(new HealAttacksBuff(healMultiplier, duration));
            Weapon weapon = gameController.Hero.Weapon;

            if (weapon != null)
            {
                weapon.CreateEffectOnAttack(gameController.Enemy.transform.position);
            }
            // Plays the hero's block animation with false as its argument instead of an attack
            // animation.
            gameController.Hero.BlockAnimation(false);
            // play sound
            gameController.AudioSource.PlayOneShot(stunSound);
        }
        return true;
    }
}
