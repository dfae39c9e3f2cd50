/*
 * A hero attack tile whose damage rises as the hero loses health. A click with an enemy present
 * deals that damage and plays effects, and any destroy attempt returns true.
 */
using UnityEngine;

public class BerserkStrikeAction : Action
{
    [SerializeField] protected AudioClip attackSound;
    [SerializeField] protected float lostHpMultiplier = 1.1f;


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
            float percentOfHp = gameController.Hero.CurrentHp / gameController.Hero.MaxHp;
            float damage = gameController.Hero.CharacterDamage;
            // Adds lostHpMultiplier times the missing-health share on top of base damage. At full
            // health this is just the base. With base 10 at 25% health (percentOfHp 0.25), it is
            // 10*0.75*1.1+10 = 18.25. Near zero health it approaches 2.1 times the base.
            float changedByHpDamage = (damage * (1f - percentOfHp)) * (lostHpMultiplier) + damage;

            Weapon weapon = gameController.Hero.Weapon;
            if(weapon != null) weapon.CreateEffectOnAttack(gameController.Enemy.transform.position);

            FloatingTextManager.Instance.CreateRareFloatingTextAt(changedByHpDamage.ToString("F1"), gameController.Enemy.FloatingTextSpawnPos);
            gameController.Enemy.MakeDamage(changedByHpDamage);
            gameController.Hero.AttackAnimation();
            gameController.AudioSource.PlayOneShot(attackSound);
        }
        // Returns true even with no enemy, in which case nothing is dealt.
        return true;
    }
    #endregion
}
