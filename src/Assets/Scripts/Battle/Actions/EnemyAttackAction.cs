/*
 * An enemy attack tile that moves along the panel and hits the hero if it reaches OnFinishAction.
 * A click or a destroy attempt marks it finished first, so the later OnFinishAction call deals no
 * damage. OnPush clears the flag for pooled reuse.
 */
using UnityEngine;

public class EnemyAttackAction : MovableAction
{

    [SerializeField] protected Vector2 maxActionVelocity = new Vector2(-300f, 0f);
    /// <summary>
    /// How many lvls to max velocity.
    /// </summary>
    [SerializeField] protected int maxLevelToGrow = 25;

    public override ActionOwner ActionOwner
    {
        get
        {
            return ActionOwner.Enemy;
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
            return ActionExecuteGroupOrder.EnemyActions;
        }
    }

    public override Vector2 Velocity
    {
        get
        {
            // Speed grows linearly with enemy level and stops at maxLevelToGrow, because
            // Vector2.Lerp clamps its factor to 0..1. With actionVelocity (-100,0), max (-300,0)
            // and level 10 of 25, t is 0.4 and the velocity is (-180,0). The float cast avoids
            // integer division.
            return Vector2.Lerp(actionVelocity, maxActionVelocity, (float)gameController.CurrentEnemyLevel / maxLevelToGrow);
        }
        set
        {
            // The setter passes through to MovableAction, but the getter recomputes from
            // actionVelocity and the level on every read.
            base.Velocity = value;
        }
    }

    public virtual Vector2 MaxActionVelocity
    {
        get
        {
            return maxActionVelocity;
        }
        set
        {
            maxActionVelocity = value;
        }
    }

    public virtual int MaxLevelToGrow
    {
        get
        {
            return maxLevelToGrow;
        }
        set
        {
            maxLevelToGrow = value;
        }
    }

    public override bool OnClickAction()
    {
        gameController.AudioSource.PlayOneShot(gameController.Hero.BlockSound);
        gameController.Hero.BlockAnimation();
        gameController.Enemy.AttackAnimation();
        isFinished = true;
        return true;
    }

    public override void OnFinishAction()
    {
        if(isFinished)
            return;

        float damage = gameController.Enemy.CharacterDamage;
        
        Weapon weapon = gameController.Enemy.Weapon;
        if(weapon != null) weapon.CreateEffectOnAttack(gameController.Hero.transform.position);

        gameController.AudioSource.PlayOneShot(gameController.Hero.HurtSound);
        gameController.Enemy.AttackAnimation();
        float dealedDamage = gameController.Hero.MakeDamage(damage);

        // Floating text appears only when some damage actually got through, formatted to one
        // decimal.
        if(dealedDamage > 0)
            FloatingTextManager.Instance.CreateRedFloatingTextAt(dealedDamage.ToString("F1"), gameController.Hero.FloatingTextSpawnPos);

        isFinished = true;
        actionPanel.FinishAction(this);
    }

    public override bool OnDestroyTry(bool isForceDestroy)
    {
        isFinished = true;
        return true;
    }

    public override void OnPush()
    {
        base.OnPush();
        isFinished = false;
    }
}
