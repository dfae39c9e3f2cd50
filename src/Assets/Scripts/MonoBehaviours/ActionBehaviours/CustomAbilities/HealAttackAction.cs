/*
 * A player attack that deals the hero's character damage and, with a set chance, also heals the
 * hero by a small fraction of max HP. It shows the weapon effect, floating texts, animation and
 * sound. It does nothing when there is no enemy.
 */
using UnityEngine;

public class HealAttackAction : Action
{
    [SerializeField]
    protected AudioClip attackSound;
    [SerializeField]
    protected float healChance = 0.1f;
    [SerializeField]
    protected float restoreHealth = 0.02f;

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
            float dmg = gameController.Hero.CharacterDamage;
            // A roll from 0 to 1 is compared with healChance, so 0.1 heals on about one attack in
            // ten.
            if (healChance >= Random.Range(0f, 1f))
            {
                // 0.02 of 500 max HP heals 10. The text here uses default number formatting, not
                // one decimal like the damage text.
                float heal = gameController.Hero.MaxHp * restoreHealth;
                gameController.Hero.MakeHeal(heal);
                FloatingTextManager.Instance.CreateGreenFloatingTextAt(heal.ToString(), gameController.Hero.FloatingTextSpawnPos);
            }
            Weapon weapon = gameController.Hero.Weapon;

            if (weapon != null)
            {
                weapon.CreateEffectOnAttack(gameController.Enemy.transform.position);
            }
            // The damage text is shown before the damage is applied to the enemy.
            FloatingTextManager.Instance.CreateFloatingTextAt(dmg.ToString("F1"), gameController.Enemy.FloatingTextSpawnPos);
            gameController.Enemy.MakeDamage(dmg);
            gameController.Hero.AttackAnimation();
            // play sound
            gameController.AudioSource.PlayOneShot(attackSound);
        }
        return true;
    }
}
