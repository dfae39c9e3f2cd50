/*
 * A hero tile that always crits. With an enemy present, a click deals CharacterDamage times
 * damageMultiplier, shown as rare floating text, with weapon effect, attack animation and sound.
 * Click and destroy attempts both return true.
 */
using UnityEngine;

public class CriticalStrikeAction : Action
{
    [SerializeField] protected AudioClip attackSound;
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

            // No roll is made, unlike CriticalAttackAction: CharacterDamage 10 with the default
            // 1.6 always deals 16.
            damage = gameController.Hero.CharacterDamage * damageMultiplier;

            Weapon weapon = gameController.Hero.Weapon;
            if(weapon != null) weapon.CreateEffectOnAttack(gameController.Enemy.transform.position);
            FloatingTextManager.Instance.CreateRareFloatingTextAt(damage.ToString("F1"), gameController.Enemy.FloatingTextSpawnPos);
            gameController.Enemy.MakeDamage(damage);
            gameController.Hero.AttackAnimation();
            gameController.AudioSource.PlayOneShot(attackSound);
        }
        // Returns true even with no enemy present, in which case nothing is dealt.
        return true;
    }
    #endregion
}
