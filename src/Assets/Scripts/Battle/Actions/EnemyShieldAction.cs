/*
 * An enemy attack tile that must be tapped several times before it is blocked. tapsLeft is an
 * index into TimesToTap. Each click or destroy attempt decrements it and shows the matching
 * sprite. Once it drops below zero the tile is finished, so OnFinishAction skips the damage. If
 * the tile is never cleared, OnFinishAction hits the hero like a plain enemy attack.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EnemyShieldAction : MovableAction
{
    [SerializeField] protected Image actionSprite;
    [SerializeField] protected List<Sprite> TimesToTap = new List<Sprite>();
    protected int tapsLeft;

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

    #endregion

    public override bool OnClickAction()
    {
        gameController.AudioSource.PlayOneShot(gameController.Hero.BlockSound);
        gameController.Hero.BlockAnimation();
        gameController.Enemy.AttackAnimation();

        // With three sprites, tapsLeft starts at 2. The first two taps show sprites 1 and 0, and
        // the third takes it to -1 and finishes, so blocking takes as many taps as there are
        // sprites.
        tapsLeft--;

        if(tapsLeft < 0)
        {
            isFinished = true;
        }
        else
        {
            ShakeAnimation();
            actionSprite.sprite = TimesToTap[tapsLeft];
        }

        // Returns true only on the finishing tap.
        return isFinished;
    }

    public override void OnFinishAction()
    {
        if(isFinished) return;

        float damage = gameController.Enemy.CharacterDamage;

        Weapon weapon = gameController.Enemy.Weapon;
        if(weapon != null) weapon.CreateEffectOnAttack(gameController.Hero.transform.position);

        gameController.AudioSource.PlayOneShot(gameController.Hero.HurtSound);
        gameController.Enemy.AttackAnimation();

        float dealedDamage = gameController.Hero.MakeDamage(damage);

        if(dealedDamage > 0)
            FloatingTextManager.Instance.CreateRedFloatingTextAt(dealedDamage.ToString("F1"), gameController.Hero.FloatingTextSpawnPos);
        isFinished = true;
        actionPanel.FinishAction(this);
    }

    public override bool OnDestroyTry(bool isForceDestroy)
    {
        tapsLeft--;

        if(tapsLeft < 0)
        {
            isFinished = true;
            return true;
        }
        else
        {
            ShakeAnimation();
            actionSprite.sprite = TimesToTap[tapsLeft];
        }
        return false;
    }

    public override void OnPush()
    {
        base.OnPush();
        // Resetting here and in Start requires TimesToTap to hold at least one sprite; otherwise
        // the index -1 throws.
        tapsLeft = TimesToTap.Count - 1;
        actionSprite.sprite = TimesToTap[tapsLeft];
        isFinished = false;
    }

    protected override void Start()
    {
        base.Start();
        tapsLeft = TimesToTap.Count - 1;
        actionSprite.sprite = TimesToTap[tapsLeft];
    }
}
