/*
 * A base for actions that slide across the action panel from its far end. In each Update the
 * action moves by its velocity plus a push force that fades over time. It then checks its position
 * to hide, show or finish itself. Start and OnCreate subscribe to the panel's push, freeze and
 * unfreeze events. OnPush removes these subscriptions and resets the flags and force.
 */
using UnityEngine;

public abstract class MovableAction : Action
{
    /// <summary>
    /// Set while the action is past the panel's visible width; it keeps the action hidden until it
    /// moves back in.
    /// </summary>
    protected bool isActionHidden;
    /// <summary>
    /// Makes sure OnFinishAction runs only once.
    /// </summary>
    protected bool isActionFinished;
    /// <summary>
    /// While set, MoveAction returns before moving, so the action stays in place.
    /// </summary>
    protected bool isActionFrozen;
    protected bool isFinished;

    [SerializeField]
    protected Vector2 actionVelocity = new Vector2(-200f, 0f);
    [SerializeField]
    protected Vector2 actionForce = Vector2.zero;

    public virtual Vector2 Velocity { get { return actionVelocity; } set { actionVelocity = value; } }
    public virtual Vector2 ActionForce { get { return actionForce; } set { actionForce = value; } }
    public override ActionMoveType ActionMoveType
    {
        get
        {
            return ActionMoveType.MovingFromTheEnd;
        }
    }

    public override void OnPush()
    {
        base.OnPush();
        isActionFinished = false;
        isActionHidden = false;
        isActionFrozen = false;
        ActionForce = Vector2.zero;

        actionPanel.PushAllActionsEvent -= PushAction;
        actionPanel.FreezeAllActionsEvent -= FreezeAction;
        actionPanel.UnFreezeAllActionsEvent -= UnFreezeAction;
    }

    public override void OnCreate()
    {
        base.OnCreate();

        actionPanel.PushAllActionsEvent += PushAction;
        actionPanel.FreezeAllActionsEvent += FreezeAction;
        actionPanel.UnFreezeAllActionsEvent += UnFreezeAction;
    }

    protected void CheckActionPosition()
    {
        if (isActionHidden)
        {
            // While hidden, it stays hidden until its right edge fits inside the panel width, and
            // then it is shown again.
            if (GetCurrentPosition() > actionPanel.Width - GetWidth()) return;
            isActionHidden = false;
            ShowAnimation();
        }

        // Finishing happens once, when the position reaches 0 or less.
        if (GetCurrentPosition() <= 0 && !isActionFinished)
        {
            OnFinishAction();
            isActionFinished = true;
        }

        // Any position beyond the panel width minus the action width hides the action and its
        // sprite.
        if (GetCurrentPosition() > actionPanel.Width - GetWidth())
        {
            isActionHidden = true;
            HideAnimationAndSprite();
        }
    }

    protected void MoveAction()
    {
        if (isActionFrozen)
        {
            return;
        }

        // Movement is scaled by frame time, so the speed is in units per second.
        rectTransform.anchoredPosition += (Velocity + ActionForce) * Time.deltaTime;

        // push correction
        if (ActionForce.x > 0f)
        {
            // Velocity x is negative by default, so adding it each frame wears down a positive
            // push, and once the push falls below zero it is cleared. Example: velocity -200 and a
            // push of +400 give a net +200 at first, and the push reaches 0 after 2 seconds.
            ActionForce += Velocity * Time.deltaTime;
            if (ActionForce.x < 0f)
            {
                ActionForce = Vector2.zero;
            }
        }
    }

    public abstract void OnFinishAction();

    protected void PushAction(float multiplayer = 1f)
    {
        // The push is twice the speed in the other direction: with velocity x -200 and multiplier
        // 1 it is +400, so the action briefly moves back.
        ActionForce = new Vector2(-(actionVelocity.x * 2 * multiplayer), 0f);
    }

    protected void FreezeAction()
    {
        isActionFrozen = true;
    }

    protected void UnFreezeAction()
    {
        isActionFrozen = false;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        // Start subscribes here as well as in OnCreate.
        actionPanel.PushAllActionsEvent += PushAction;
        actionPanel.FreezeAllActionsEvent += FreezeAction;
        actionPanel.UnFreezeAllActionsEvent += UnFreezeAction;
    }

    protected override void Update()
    {
        base.Update();
        MoveAction();
        CheckActionPosition();
    }
}
