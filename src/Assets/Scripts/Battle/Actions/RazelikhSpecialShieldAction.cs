/*
 * An enemy special tile the player can only push back. A click shakes it, plays clickSound and
 * calls PushAction with pushMultiplayer; a destroy attempt also shakes and pushes it. Both return
 * false. If the tile still reaches OnFinishAction, it hits the hero with the enemy's
 * CharacterDamage times damageMultiplayer. isFinished, cleared in OnPush, keeps that hit from
 * happening twice.
 */
using UnityEngine;

public class RazelikhSpecialShieldAction : MovableAction
{
    [SerializeField] protected AudioClip clickSound;
    [SerializeField] protected float pushMultiplayer = 2f;
    [SerializeField] protected float damageMultiplayer = 2f;

    #region Properties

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
            return ActionType.Special;
        }
    }

    public override ActionExecuteGroupOrder ActionExecuteGroupOrder
    {
        get
        {
            return ActionExecuteGroupOrder.SpecialActions;
        }
    }

    #endregion

    #region Methods

    public override bool OnClickAction()
    {
        ShakeAnimation();
        gameController.AudioSource.PlayOneShot(clickSound);
        PushAction(pushMultiplayer);
        return false;
    }

    public override void OnFinishAction()
    {
        if(isFinished)
            return;

        // With the default multiplier, CharacterDamage 8 becomes 16; unlike EnemyAttackAction, no
        // hurt sound is played.
        float damage = gameController.Enemy.CharacterDamage * damageMultiplayer;
        Weapon weapon = gameController.Enemy.Weapon;
        if(weapon != null) weapon.CreateEffectOnAttack(gameController.Hero.transform.position);

        gameController.Enemy.AttackAnimation();
        float dealedDamage = gameController.Hero.MakeDamage(damage);
        if(dealedDamage > 0)
            FloatingTextManager.Instance.CreateRedFloatingTextAt(dealedDamage.ToString("F1"), gameController.Hero.FloatingTextSpawnPos);

        isFinished = true;
        actionPanel.FinishAction(this);
    }

    public override bool OnDestroyTry(bool isForceDestroy)
    {
        ShakeAnimation();
        // Destroy attempts never remove this tile, forced or not.
        PushAction(pushMultiplayer);
        return false;
    }

    public override void OnPush()
    {
        base.OnPush();
        isFinished = false;
    }

    protected override void Start()
    {
        base.Start();
    }
    #endregion
}
