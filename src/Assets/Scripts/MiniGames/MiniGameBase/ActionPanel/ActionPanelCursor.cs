/*
 * Sweeps a UI cursor back and forth across the parent ActionPanel and gives that panel a widened
 * hit rectangle to test against actions. Each sweep lerps from one edge to the other over
 * TimeTakenDuringFullMove divided by the panel's current speed multiplier, then reverses
 * direction. StartMoving begins the motion from the current direction's start edge, and
 * ResetAndStopMoving puts the cursor at x 0 heading right.
 */
using UnityEngine;

public class ActionPanelCursor : MonoBehaviour
{
    [SerializeField]
    private float cursorWidthMultiplier = 1.5f;
        
    private ActionPanel actionPanel;
    private RectTransform cursorTransform;
    private Vector2 startPosition;
    private Vector2 endPosition;
    private float timeStartedMoving;
    private bool isMoving;
    private bool isMovingRight = true;
    
    public void StartMoving()
    {
        this.isMoving = true;
        this.timeStartedMoving = Time.time;
        this.SetPosition();
    }

    public void ResetAndStopMoving()
    {
        this.isMoving = false;
        this.isMovingRight = true;
        this.cursorTransform.anchoredPosition = Vector2.zero;
    }

    public float GetCurrentCursorPosition()
    {
        return this.cursorTransform.anchoredPosition.x;
    }

    public float GetCursorWidth()
    {
        return this.cursorTransform.rect.width;
    }

    /// <summary>
    /// The hit box is centred on the cursor's x and widened by cursorWidthMultiplier: a cursor 20
    /// wide with multiplier 1.5 gives a box 30 wide from x−15 to x+15. Its y runs from 0 to the
    /// cursor height.
    /// </summary>
    public Rect GetCursorRect()
    {
        return new Rect(this.cursorTransform.anchoredPosition.x - cursorTransform.rect.width * this.cursorWidthMultiplier / 2, 0, cursorTransform.rect.width * this.cursorWidthMultiplier, cursorTransform.rect.height);
    }

    public bool IsMoving
    {
        get
        {
            return this.isMoving;
        }
    }

    private void SetPosition()
    {
        // Both endpoints keep the cursor's current y, so only x changes during a sweep.
        this.startPosition = this.isMovingRight ? new Vector2(0, this.cursorTransform.anchoredPosition.y) : new Vector2(this.actionPanel.Width, this.cursorTransform.anchoredPosition.y);
        this.endPosition = this.isMovingRight ? new Vector2(this.actionPanel.Width, this.cursorTransform.anchoredPosition.y) : new Vector2(0, this.cursorTransform.anchoredPosition.y);
    }

    private void Awake()
    {
        this.actionPanel = this.GetComponentInParent<ActionPanel>();
        this.cursorTransform = this.GetComponent<RectTransform>();
    }

    private void FixedUpdate()
    {
        if (!this.isMoving)
        {
            return;
        }
        
        float timeSinceStarted = Time.time - this.timeStartedMoving;
        // The multiplier is read on every step, so changing it during a sweep rescales progress at
        // once and the cursor can jump along the strip.
        float percentageComplete = timeSinceStarted / (this.actionPanel.TimeTakenDuringFullMove / this.actionPanel.CursorSpeedMultiplayer);

        this.cursorTransform.anchoredPosition = Vector2.Lerp(this.startPosition, this.endPosition, percentageComplete);

        // Lerp clamps at the end edge; the direction then flips and a new sweep starts from that
        // edge.
        if (percentageComplete >= 1)
        {
            this.isMovingRight = !this.isMovingRight;
            this.timeStartedMoving = Time.time;
            this.SetPosition();
        }
    }
}
