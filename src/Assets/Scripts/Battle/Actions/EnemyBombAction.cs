/*
 * An enemy bomb tile. If clicked, it clears the tiles within range of its own position through the
 * panel, reports itself as destroyed by the player and finishes, so no damage follows. If left
 * alone until OnFinishAction, it deals the enemy's CharacterDamage to the hero.
 */
using UnityEngine;

public class EnemyBombAction : MovableAction
{
    [SerializeField] protected AudioClip bombSound;
    [SerializeField] protected float range = 450f;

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
            return ActionType.Spell;
        }
    }

    public override ActionExecuteGroupOrder ActionExecuteGroupOrder
    {
        get
        {
            return ActionExecuteGroupOrder.EnemyActions;
        }
    }

    public float Range
    {
        get
        {
            return range;
        }
    }

    #endregion
    public override bool OnClickAction()
    {
        DestroyActionsInRange();
        gameController.AudioSource.PlayOneShot(bombSound);
        actionPanel.ActionDestroyedByPlayerReport(this);
        actionPanel.FinishAction(this);
        isFinished = true;
        // Returns false even though the bomb has already finished and reported to the panel.
        return false;
    }

    public override void OnFinishAction()
    {
        if(isFinished)
            return;

        float damage = gameController.Enemy.CharacterDamage;
        gameController.Enemy.AttackAnimation();
        float dealedDamage = gameController.Hero.MakeDamage(damage);
        if(dealedDamage > 0)
            FloatingTextManager.Instance.CreateRedFloatingTextAt(dealedDamage.ToString("F1"), gameController.Hero.FloatingTextSpawnPos);

        actionPanel.FinishAction(this);
        isFinished = true;
    }

    public override bool OnDestroyTry(bool isForceDestroy)
    {
        // Accepts any destroy attempt; isFinished is left unchanged here.
        return true;
    }

    public override void OnPush()
    {
        base.OnPush();
        isFinished = false;
    }

    protected void DestroyActionsInRange()
    {
        // Passes its anchored x and Range to the panel, which decides which tiles count as in
        // range.
        actionPanel.DestroyAllActionsInRange(GetCurrentPosition(), Range);
    }

}
