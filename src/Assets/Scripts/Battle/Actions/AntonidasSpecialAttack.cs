/*
 * An enemy special tile that the player cannot destroy. A click shakes it, plays clickSound and
 * asks the panel to spawn spawnActionWhenClick; both click and destroy attempts return false. When
 * it reaches OnFinishAction it only reports completion to the panel and deals no damage.
 * isFinished stops it from reporting twice and is reset in OnPush.
 */
using UnityEngine;

public class AntonidasSpecialAttack : MovableAction
{
    [SerializeField] protected Action spawnActionWhenClick;
    [SerializeField] protected AudioClip clickSound;
 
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
        actionPanel.SpawnAction(spawnActionWhenClick);
        return false;
    }

    public override void OnFinishAction()
    {
        if(isFinished)
            return;

        isFinished = true;
        actionPanel.FinishAction(this);
    }

    public override bool OnDestroyTry(bool isForceDestroy)
    {
        ShakeAnimation();

        if(!isForceDestroy)
        {
            // A forced destroy still shakes the tile but spawns nothing.
            actionPanel.SpawnAction(spawnActionWhenClick);
        }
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
