/*
 * A player spell that deals the hero's character damage to the current enemy and, with a set
 * chance, asks the hero's character behaviour to create a bonus action. It also shows the weapon
 * effect, the damage text, animation and sound. It does nothing without an enemy.
 */
using UnityEngine;

public class LuckyAttackAction : Action
{
    [SerializeField]
    protected AudioClip attackSound;
    [SerializeField]
    protected float chanceToCreateBonusAction = 0.1f;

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
            return ActionType.Spell;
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

            // With 0.1, about one use in ten tries for a bonus action. The result of the try is
            // not checked here.
            if (chanceToCreateBonusAction >= Random.Range(0f, 1f))
            {
                gameController.Hero.CharacterBehaviour.TryToCreateBonusAction();
            }

            Weapon weapon = gameController.Hero.Weapon;

            if (weapon != null)
            {
                weapon.CreateEffectOnAttack(gameController.Enemy.transform.position);
            }
            // The text shows the damage to one decimal, such as "12.5", and the damage is applied
            // right after.
            FloatingTextManager.Instance.CreateFloatingTextAt(dmg.ToString("F1"), gameController.Enemy.FloatingTextSpawnPos);
            gameController.Enemy.MakeDamage(dmg);
            gameController.Hero.AttackAnimation();
            // play sound
            gameController.AudioSource.PlayOneShot(attackSound);
        }
        return true;
    }
}
