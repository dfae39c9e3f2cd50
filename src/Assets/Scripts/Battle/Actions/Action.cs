/*
 * Base class for the pooled UI tiles on the action panel. Awake caches the tile's RectTransform,
 * child Animator and SpriteResetter, plus the scene's ActionPanel, BaseGameController and
 * PoolUnityObject, and records the starting width. Subclasses fix the owner, type, move type and
 * execution group, and decide what a click or destroy attempt does. This class supplies geometry
 * for the panel, the show, shake and hide animations, and the pool hooks. OnCreate reactivates the
 * tile on top of its siblings, HideAnimationAndDie returns it to the pool after the death
 * animation, and OnPush resets it for reuse.
 */
using UnityEngine;
using System.Collections;

public abstract class Action : PoolObject
{
    [SerializeField] protected float chanceToSpawn;
    [SerializeField] protected int minSpawnLevel;
    [SerializeField] protected bool isDefaultAttack;
    [SerializeField] protected bool isSpecial;
    [SerializeField] protected bool isLimitedByCount;
    [SerializeField] protected int maxSameActionsCount;
    /// <summary>
    /// Bounds for SetRandomWidth, as multiples of the width captured in Awake.
    /// </summary>
    [SerializeField] protected float minWidthMult = 0.7f;
    [SerializeField] protected float maxWidthMult = 1.7f;
    [SerializeField] protected AnimationClip deathAnim;

    protected RectTransform rectTransform;
    protected Animator animator;
    protected SpriteResetter spriteResetter;
    protected ActionPanel actionPanel;
    protected BaseGameController gameController;
    protected PoolUnityObject poolUnity;
    protected float defaultWidth;

    #region Properties

    public virtual RectTransform RectTransform
    {
        get
        {
            return rectTransform;
        }
    }

    public virtual float ChanceToSpawn
    {
        get
        {
            return chanceToSpawn;
        }
    }

    public virtual int MinSpawnLevel
    {
        get
        {
            return minSpawnLevel;
        }
    }

    public virtual bool IsDefaultAttack
    {
        get
        {
            return isDefaultAttack;
        }
    }

    public virtual bool IsSpecial
    {
        get
        {
            return isSpecial;
        }
    }

    public virtual bool IsLimitedByCount
    {
        get
        {
            return isLimitedByCount;
        }
    }

    public virtual int MaxSameActionsCount
    {
        get
        {
            return maxSameActionsCount;
        }
    }

    public virtual float MinWidthMult
    {
        get
        {
            return minWidthMult;
        }
        set
        {
            minWidthMult = value;
        }
    }

    public virtual float MaxWidthMult
    {
        get
        {
            return maxWidthMult;
        }
        set
        {
            maxWidthMult = value;
        }
    }

    public virtual BaseGameController GameController
    {
        get
        {
            return gameController;
        }
    }

    public abstract ActionMoveType ActionMoveType
    {
        get;
    }

    public abstract ActionOwner ActionOwner
    {
        get;
    }

    public abstract ActionType ActionType
    {
        get;
    }

    public abstract ActionExecuteGroupOrder ActionExecuteGroupOrder
    {
        get;
    }

    #endregion

    #region Methods
    public virtual void SetRandomWidth()
    {
        // Only the width changes and the height is kept. With a default width of 100 and the
        // default multipliers, the new width lies between 70 and 170.
        rectTransform.sizeDelta = new Vector2(Random.Range(defaultWidth * minWidthMult, defaultWidth * maxWidthMult), rectTransform.sizeDelta.y);
    }

    public virtual float GetCurrentPosition()
    {
        return rectTransform.anchoredPosition.x;
    }

    public virtual float GetWidth()
    {
        return rectTransform.sizeDelta.x;
    }

    public virtual Rect GetRect()
    {
        // Takes the anchored x as the rect's x and 0 as y, so the rect carries only horizontal
        // placement and size.
        return new Rect(rectTransform.anchoredPosition.x, 0, rectTransform.sizeDelta.x, rectTransform.sizeDelta.y);
    }

    public abstract bool OnClickAction();
    public abstract bool OnDestroyTry(bool isForceDestroy);

    public virtual void ShowAnimation()
    {
        // Restores the sprite if HideAnimationAndSprite turned it off earlier; the show state is
        // then restarted from time 0 on layer 0.
        if (!spriteResetter.gameObject.activeInHierarchy)
        {
            spriteResetter.ResetSprite();
            spriteResetter.gameObject.SetActive(true);
        }

        animator.Play("Action_Show", 0, 0);
    }

    public virtual void HideAnimationAndSprite()
    {
        StartCoroutine(PlayHideAnimationAndHideSprite());
    }

    protected IEnumerator PlayHideAnimationAndHideSprite()
    {
        animator.Play("Action_Hide");
        // Waits the length of deathAnim, then hides only the sprite; the tile itself stays active,
        // unlike with HideAnimationAndDie.
        yield return new WaitForSeconds(deathAnim.length);
        spriteResetter.gameObject.SetActive(false);
    }

    public virtual void HideAnimationAndDie()
    {
        // Reports to the panel first, then Destroy returns the tile to the pool once deathAnim's
        // length has elapsed.
        actionPanel.ActionDestroyedReport();
        animator.Play("Action_Hide");
        StartCoroutine(Destroy());
    }

    public virtual bool IsAnimationPlaying()
    {
        // True for any layer 0 state other than Action_Default.
        return !animator.GetCurrentAnimatorStateInfo(0).IsName("Action_Default");
    }

    public virtual void ShakeAnimation()
    {
        animator.Play("Action_Shake");
    }

    #region Unity methods

    public override void OnCreate()
    {
        if (gameObject != null)
        {
            // Moves the tile last among its siblings so the UI draws it above the others.
            rectTransform.SetAsLastSibling();
            gameObject.SetActive(true);
        }
    }

    public override void OnPush()
    {
        // Resets the animator to Action_Default so IsAnimationPlaying reports false when the tile
        // is reused.
        animator.Play("Action_Default");
        gameObject.SetActive(false);
        spriteResetter.ResetSprite();
    }

    protected virtual IEnumerator Destroy()
    {
        yield return new WaitForSeconds(deathAnim.length);
        poolUnity.ActionPoolManager.Push(this);
    }

    protected virtual void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        animator = GetComponentInChildren<Animator>();
        actionPanel = FindObjectOfType<ActionPanel>();
        gameController = FindObjectOfType<BaseGameController>();
        spriteResetter = GetComponentInChildren<SpriteResetter>();
        poolUnity = FindObjectOfType<PoolUnityObject>();
        defaultWidth = rectTransform.rect.width;
    }

    protected virtual void Start()
    {

    }

    protected virtual void Update()
    {

    }
    #endregion

    #endregion
}
