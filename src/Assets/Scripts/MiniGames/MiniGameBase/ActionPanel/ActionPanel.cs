/*
 * Runs a timing strip on which actions are spawned and a cursor sweeps back and forth. Spawned
 * actions are kept per ActionExecuteGroupOrder in spawnedActions, and actionsCountById counts live
 * actions per Id; SpawnAction and FinishAction keep the two in step. A touch that begins while the
 * cursor overlaps an action lets that action handle the click, and a touch that overlaps nothing
 * raises MissClickEvent. Whenever the hero's super ability points change, the cursor speed
 * multiplier ramps toward a cap scaled by those points, and ActionPanelCursor reads the multiplier
 * on every physics step. Awake creates the dictionaries, so no action can be spawned before it
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Signatures for the panel's events: no argument, a float amount, or the action concerned.
/// </summary>
public delegate void VoidAction();
public delegate void FloatAction(float floatValue);
public delegate void ActionHandler(Action action);

public class ActionPanel : MonoBehaviour
{
    /// <summary>
    /// Seconds for the cursor to cross the whole panel at multiplier 1; the cursor divides this by
    /// CursorSpeedMultiplayer, so 2.5 at multiplier 2 gives 1.25 s per sweep.
    /// </summary>
    [SerializeField]
    private float timeTakenDuringFullMove = 2.5f;
    
    [SerializeField]
    private float cursorSpeedMultiplayer = 1f;
    
    /// <summary>
    /// Upper bound of the speed ramp, and the clamp's upper limit in IncreaseCursorSpeed.
    /// </summary>
    [SerializeField]
    private float cursorMaxSpeedMultiplayer = 3f;
    
    /// <summary>
    /// Super ability points at which the ramp target reaches cursorMaxSpeedMultiplayer; with 10 of
    /// 20 points and a cap of 3 the target is 2.
    /// </summary>
    [SerializeField]
    private int needComboPointsToMaxSpeed = 20;

    /// <summary>
    /// Seconds for one full ramp toward the target, divided by
    /// timeTakenDuringFullSpeedIncreaseMultiplayer, which Start scales once.
    /// </summary>
    [SerializeField]
    private float timeTakenDuringFullSpeedIncrease = 2f;
    
    [SerializeField]
    private float timeTakenDuringFullSpeedIncreaseMultiplayer = 1f;
    
    [SerializeField]
    private RectTransform heroActionsContainer;
    [SerializeField]
    private RectTransform enemyActionsContainer;
    [SerializeField]
    private RectTransform specialActionsContainer;
    [SerializeField]
    private ActionPanelCursor actionCursor;
    
    /// <summary>
    /// This object's RectTransform, assigned in Awake; Width depends on it.
    /// </summary>
    private RectTransform actionPanel;
    
    public float Width
    {
        get
        {
            return this.actionPanel.rect.width;
        }
    }

    public float TimeTakenDuringFullMove
    {
        get
        {
            return this.timeTakenDuringFullMove;
        }
    }

    public float CursorSpeedMultiplayer
    {
        get
        {
            return this.cursorSpeedMultiplayer;
        }
        set
        {
            this.cursorSpeedMultiplayer = value;
        }
    }

    public float CursorMaxSpeedMultiplayer
    {
        get
        {
            return this.cursorMaxSpeedMultiplayer;
        }
        set
        {
            this.cursorMaxSpeedMultiplayer = value;
        }
    }
    
    public float TimeTakenDuringFullSpeedIncrease
    {
        get
        {
            return this.timeTakenDuringFullSpeedIncrease;
        }
    }

    public float TimeTakenDuringFullSpeedIncreaseMultiplayer
    {
        get
        {
            return this.timeTakenDuringFullSpeedIncreaseMultiplayer;
        }
        set
        {
            this.timeTakenDuringFullSpeedIncreaseMultiplayer = value;
        }
    }

    /// <summary>
    /// Gates SpawnAction unless forceSpawn is passed, and gates click handling in Update.
    /// </summary>
    public bool IsSpawning
    {
        get
        {
            return this.isSpawning;
        }
        set
        {
            this.isSpawning = value;
        }
    }

    public event VoidAction ActionDestroyedEvent;
    public event ActionHandler ActionDestroyedByPlayerEvent;
    /// <summary>
    /// PushAllActions always raises this with an amount of 1.
    /// </summary>
    public event FloatAction PushAllActionsEvent;
    public event VoidAction FreezeAllActionsEvent;
    public event VoidAction UnFreezeAllActionsEvent;
    public event VoidAction MissClickEvent;

    /// <summary>
    /// Raising an event only when it has subscribers avoids invoking a null delegate; the other
    /// Report and broadcast methods follow the same pattern.
    /// </summary>
    public void ActionDestroyedReport()
    {
        if (this.ActionDestroyedEvent != null)
        {
            this.ActionDestroyedEvent();
        }
    }
    
    public void ActionDestroyedByPlayerReport(Action action)
    {
        if (this.ActionDestroyedByPlayerEvent != null)
        {
            this.ActionDestroyedByPlayerEvent(action);
        }
    }

    /// <summary>
    /// Matches are collected first because FinishAction removes actions from the lists being
    /// enumerated, which would break the foreach. Forced destruction means an action's OnDestroyTry
    /// cannot keep it alive.
    /// </summary>
    public void DestroyAllActionsByOwner(ActionOwner owner)
    {
        List<Action> toRemove = new List<Action>();
        
        foreach (ActionExecuteGroupOrder order in System.Enum.GetValues(typeof(ActionExecuteGroupOrder)))
        {
            if (!this.spawnedActions.ContainsKey(order))
            {
                continue;
            }
            foreach (Action action in this.spawnedActions[order])
            {
                if (action.ActionOwner == owner)
                {
                    toRemove.Add(action);
                }
            }
        }

        foreach (Action action in toRemove)
        {
            this.FinishAction(action, true);
        }
    }
    
    /// <summary>
    /// The range is centred on position and half-open: position 100 and range 40 cover 80 up to but
    /// not including 120. Destruction is not forced, so an action whose OnDestroyTry returns false
    /// stays on the panel.
    /// </summary>
    public void DestroyAllActionsInRange(float position, float range)
    {
        List<Action> toRemove = new List<Action>();

        float startRange = position - range / 2;
        float endRange = position + range / 2;
        
        foreach (ActionExecuteGroupOrder order in System.Enum.GetValues(typeof(ActionExecuteGroupOrder)))
        {
            if (!this.spawnedActions.ContainsKey(order))
            {
                continue;
            }
            foreach (Action action in this.spawnedActions[order])
            {
                float actionPosition = action.GetCurrentPosition();
                if (actionPosition >= startRange && actionPosition < endRange)
                {
                    toRemove.Add(action);
                }
            }
        }

        foreach (Action action in toRemove)
        {
            this.FinishAction(action, false);
        }
    }
    
    public void PushAllActions()
    {
        if (this.PushAllActionsEvent != null)
        {
            this.PushAllActionsEvent(1);
        }
    }
    
    public void FreezeAllActions()
    {
        if (this.FreezeAllActionsEvent != null)
        {
            this.FreezeAllActionsEvent();
        }
    }
    
    public void UnFreezeAllActions()
    {
        if (this.UnFreezeAllActionsEvent != null)
        {
            this.UnFreezeAllActionsEvent();
        }
    }

    public bool SpawnAction(Action prefab, Character owner = null, bool forceSpawn = false)
    {
        bool contains = this.spawnedActions.ContainsKey(prefab.ActionExecuteGroupOrder);
        // Because && binds tighter than ||, the per-owner cap applies only when an owner is given
        // and the group already has a list, and forceSpawn skips only the IsSpawning check, not
        // the cap. For example, an owner with MaxSpawnActionsCount 3 and three actions in the
        // group gets false.
        if (contains && owner != null && spawnedActions[prefab.ActionExecuteGroupOrder].Count >= owner.MaxSpawnActionsCount || !this.IsSpawning && !forceSpawn)
        {
            return false;
        }
        
        // Reuses a pooled instance of the prefab or creates a new one.
        Action action = this.poolUnity.ActionPoolManager.PopOrCreate(prefab);
        
        // The list for a group is created the first time that group is spawned into; FinishAction
        // removes it again once it is empty.
        if (!contains)
        {
            this.spawnedActions[action.ActionExecuteGroupOrder] = new List<Action>();
        }
        
        this.spawnedActions[action.ActionExecuteGroupOrder].Add(action);
        this.AddActionType(action.Id);

        // Special container is the default for any group the switch does not name.
        RectTransform parent = specialActionsContainer;
        switch (action.ActionExecuteGroupOrder)
        {
            case ActionExecuteGroupOrder.HeroActions:
                parent = this.heroActionsContainer;
                break;
            case ActionExecuteGroupOrder.EnemyActions:
                parent = this.enemyActionsContainer;
                break;
            case ActionExecuteGroupOrder.SpecialActions:
                parent = this.specialActionsContainer;
                break;
        }

        // Width is set before positioning because both placements subtract GetWidth to keep the
        // action inside the panel: with panel width 800 and action width 100, RandomPosition picks
        // x between 0 and 700, and MovingFromTheEnd starts at 700.
        action.SetRandomWidth();
        
        // Any other ActionMoveType gets neither a position nor a parent here.
        switch (action.ActionMoveType)
        {
            case ActionMoveType.RandomPosition:
                action.RectTransform.anchoredPosition = new Vector2(Random.Range(0, this.Width - action.GetWidth()), 0);
                action.gameObject.transform.SetParent(parent.transform, false);
                break;
            case ActionMoveType.MovingFromTheEnd:
                action.RectTransform.anchoredPosition = new Vector2(this.Width - action.GetWidth(), 0);
                action.gameObject.transform.SetParent(parent.transform, false);
                break;
        }

        action.ShowAnimation();

        return true;
    }

    /// <summary>
    /// Actions that are not currently tracked are ignored. OnDestroyTry is always called, so its
    /// side effects happen even when forced; its result only matters when isForceDestroy is false,
    /// where false leaves the action in place.
    /// </summary>
    public void FinishAction(Action action, bool isForceDestroy = true)
    {
        if (this.spawnedActions.ContainsKey(action.ActionExecuteGroupOrder) && this.spawnedActions[action.ActionExecuteGroupOrder].Contains(action))
        {
            bool result = action.OnDestroyTry(isForceDestroy) || isForceDestroy;
            if (!result)
            {
                return;
            }
            action.HideAnimationAndDie();
            this.spawnedActions[action.ActionExecuteGroupOrder].Remove(action);
            this.RemoveActionType(action.Id);
            // Empty group lists are removed so that ContainsKey implies at least one live action,
            // which SpawnAction and GetActionsCountByExecuteGroup rely on.
            if (this.spawnedActions[action.ActionExecuteGroupOrder].Count == 0)
            {
                this.spawnedActions.Remove(action.ActionExecuteGroupOrder);
            }
        }
    }

    /// <summary>
    /// Resets the multiplier to the base captured in Start and begins a ramp from there toward the
    /// point-based target.
    /// </summary>
    public void StartCursor()
    {
        this.cursorSpeedMultiplayer = this.baseCursorSpeedMultiplayer;
        this.lastCursorSpeedMulitiplier = this.cursorSpeedMultiplayer;
        this.timeStartedMoving = Time.time;
        this.isSpeedIncreasing = true;
        this.actionCursor.StartMoving();
    }

    /// <summary>
    /// Stops the ramp; the current multiplier value is kept.
    /// </summary>
    public void ResetAndStopCursor()
    {
        this.actionCursor.ResetAndStopMoving();
        this.isSpeedIncreasing = false;
    }

    public int GetActionsCountById(string actionId)
    {
        if (!this.actionsCountById.ContainsKey(actionId))
        {
            return 0;
        }

        return this.actionsCountById[actionId];
    }

    public int GetActionsCountByExecuteGroup(ActionExecuteGroupOrder actionGroup)
    {
        if (!this.spawnedActions.ContainsKey(actionGroup))
        {
            return 0;
        }

        return this.spawnedActions[actionGroup].Count;
    }

    /// <summary>
    /// Subscribed to SuperAbilityPointsChangedEvent in Start. It restarts the ramp from whatever
    /// the multiplier currently is, so a change in the middle of a ramp begins a new full-length
    /// ramp from that value.
    /// </summary>
    private void StartIncreaseCursorSpeed()
    {
        this.lastCursorSpeedMulitiplier = this.cursorSpeedMultiplayer;
        this.timeStartedMoving = Time.time;
        this.isSpeedIncreasing = true;
    }

    /// <summary>
    /// The target is 1 + (max − 1) × points / needed, clamped to the range from base to max; with
    /// max 3, needed 20 and 10 points, the target is 2. Over TimeTakenDuringFullSpeedIncrease /
    /// multiplier seconds (2 s at multiplier 1), the multiplier lerps from its starting value to
    /// the target, so after 1 s it is halfway. Fewer points give a lower target, so the speed ramps
    /// down.
    /// </summary>
    private void IncreaseCursorSpeed()
    {
        if (!this.isSpeedIncreasing)
        {
            return;
        }
        
        float timeSinceStarted = Time.time - this.timeStartedMoving;
        float percentageComplete = timeSinceStarted / (this.TimeTakenDuringFullSpeedIncrease / this.TimeTakenDuringFullSpeedIncreaseMultiplayer);
        
        // The cast to float keeps points / needed from being truncated by integer division.
        float currentMaxCursorSpeed = Mathf.Clamp(1 + (this.cursorMaxSpeedMultiplayer - 1) * ((float)this.hero.CurrentSuperAbilityPoints / this.needComboPointsToMaxSpeed), this.baseCursorSpeedMultiplayer, this.cursorMaxSpeedMultiplayer);
        this.cursorSpeedMultiplayer = Mathf.Lerp(this.lastCursorSpeedMulitiplier, currentMaxCursorSpeed, percentageComplete);

        // Mathf.Lerp clamps past 1, so the value settles on the target and the ramp stops.
        if (percentageComplete >= 1)
        {
            this.isSpeedIncreasing = false;
        }
    }

    /// <summary>
    /// Counts live actions per Id; an entry is created at 0 and then incremented.
    /// </summary>
    private void AddActionType(string actionId)
    {
        if (!this.actionsCountById.ContainsKey(actionId))
        {
            this.actionsCountById.Add(actionId, 0);
        }
        this.actionsCountById[actionId]++;
    }
    
    /// <summary>
    /// Entries are removed at zero, so the dictionary only holds Ids that have live actions and
    /// GetActionsCountById returns 0 for the rest.
    /// </summary>
    private void RemoveActionType(string actionId)
    {
        if (this.actionsCountById.ContainsKey(actionId))
        {
            this.actionsCountById[actionId]--;
            if (this.actionsCountById[actionId] <= 0)
            {
                this.actionsCountById.Remove(actionId);
            }
        }
    }

    /// <summary>
    /// Finds scene objects once and creates the action dictionaries before anything can be spawned.
    /// </summary>
    private void Awake()
    {
        this.gameController = FindObjectOfType<BaseGameController>();
        this.hero = FindObjectOfType<Hero>();
        this.poolUnity = FindObjectOfType<PoolUnityObject>();
        this.genericManager = FindObjectOfType<GenericManager>();
        this.spawnedActions = new Dictionary<ActionExecuteGroupOrder, List<Action>>();
        this.actionsCountById = new Dictionary<string, int>();
        this.actionPanel = this.GetComponent<RectTransform>();
    }

    /// <summary>
    /// The base multiplier is the inspector value, captured here and restored by StartCursor.
    /// Scaling the ramp divisor by CursorMaxSpeedMultiplier shortens each ramp proportionally.
    /// </summary>
    private void Start()
    {
        this.baseCursorSpeedMultiplayer = this.cursorSpeedMultiplayer;
        this.hero.SuperAbilityPointsChangedEvent += this.StartIncreaseCursorSpeed;
        this.TimeTakenDuringFullSpeedIncreaseMultiplayer *= this.genericManager.CursorMaxSpeedMultiplier;
    }

    private void Update()
    {
        // Any touch beginning this frame counts, and several simultaneous touches still resolve
        // only one click.
        bool clicked = false;
        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
            {
                clicked = true;
            }
        }
        
        // Clicks are ignored while not spawning, while paused, or when time is stopped.
        if (clicked && this.IsSpawning && !this.gameController.IsGamePaused && Time.timeScale > 0f)
        {
            // A touch is left to the UI while the EventSystem has a selected object.
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                return;
            }

            // Groups are checked in enum order and actions from newest to oldest. The first
            // overlapping action that is not animating takes the click, and the method returns
            // whether or not OnClickAction destroyed it, so no miss is reported.
            foreach (ActionExecuteGroupOrder order in System.Enum.GetValues(typeof(ActionExecuteGroupOrder)))
            {
                if (!this.spawnedActions.ContainsKey(order))
                {
                    continue;
                }
                var actions = this.spawnedActions[order];
                for (int i = actions.Count - 1; i >= 0; --i)
                {
                    if (this.actionCursor.GetCursorRect().Overlaps(actions[i].GetRect()) && !actions[i].IsAnimationPlaying())
                    {
                        if (actions[i].OnClickAction())
                        {
                            // The report is sent before FinishAction so subscribers see the action
                            // before it is removed and hidden.
                            this.ActionDestroyedByPlayerReport(actions[i]);
                            this.FinishAction(actions[i], true);
                        }
                        return;
                    }
                }
            }

            if (this.MissClickEvent != null)
            {
                this.MissClickEvent();
            }
        }
    }

    /// <summary>
    /// Runs the ramp on the physics step, as the cursor does its movement.
    /// </summary>
    private void FixedUpdate()
    {
        this.IncreaseCursorSpeed();
    }

    private Dictionary<ActionExecuteGroupOrder, List<Action>> spawnedActions;
    private Dictionary<string, int> actionsCountById;
    private BaseGameController gameController;
    private GenericManager genericManager;
    private Hero hero;
    private PoolUnityObject poolUnity;
    private float baseCursorSpeedMultiplayer;
    private float lastCursorSpeedMulitiplier;
    private float timeStartedMoving;
    private bool isSpeedIncreasing;
    private bool isSpawning;
}
