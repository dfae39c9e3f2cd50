using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 2D floating text
/// </summary>
public class FloatingText : PoolObject
{
	public string Text { get { return text.text; } set { text.text = value; } }
    public Vector2 Position { get { return rectTransform.anchoredPosition; } set { rectTransform.anchoredPosition = value; } }
    public Vector2 Velocity { get; set; }
    public Vector2 Force { get; set; }
    public float Duration { get; set; }
    public float StartSize { get; set; }
    public Color Color { get { return text.color; } set { text.color = value; } }
    public float Alpha { get; set; }
    public float AlphaDuration { get; set; }

    private bool isMoving = false;

	// a reference to the text component whose colour alpha is faded at runtime
	private UnityEngine.UI.Text text;
    
    private FloatingTextManager parent;

    private RectTransform rectTransform;

    private PoolUnityObject poolUnity;

    #region Public

    /// <summary>
    /// A simple move
    /// <see cref="FloatingTextManager"/>
    /// </summary>
    public void StartMoving (string text, Vector2 position, Vector2 velocity, Vector2 force, float duration, int startSize, Color color, float alphaDuration)
	{
		gameObject.SetActive (true);
        
        Text = text;
        Position = position;
        Velocity = velocity;
        Force = force;

        Duration = duration;
        StartSize = startSize;

        Color = color;

        Alpha = 1f;
        AlphaDuration = alphaDuration;

        // The font size takes the int argument. StartSize only keeps it as a float.
        this.text.fontSize = startSize;

        isMoving = true;
    }
	
    /// <summary>
    /// We stop moving and set our alpha to 1
    /// </summary>
    public override void OnCreate()
    {
        isMoving = false;
        Alpha = 1f;
    }

    /// <summary>
    /// We deactivate our gameObject when it goes back to the pool
    /// </summary>
    public override void OnPush()
    {
        gameObject.SetActive(false);
    }

    #endregion //Public

    #region Private

    void Awake()
    {
        text = GetComponent<UnityEngine.UI.Text>();
        rectTransform = GetComponent<RectTransform>();
        parent = FindObjectOfType<FloatingTextManager>();
        poolUnity = FindObjectOfType<PoolUnityObject>();
        // With worldPositionStays false, anchoredPosition is measured inside the manager's
        // RectTransform.
        gameObject.transform.SetParent(parent.gameObject.transform, false);
        isMoving = false;
        Alpha = 1f;
    }
    
    /// <summary>
    /// Force is the moving speed and Velocity is subtracted from it every step as a deceleration.
    /// With Force (0, 320) and Velocity y 650, the upward speed reaches zero after about 0.49 s and
    /// the text then falls.
    /// </summary>
    void FixedUpdate()
    {
        if (Duration > 0 && isMoving)
        {
            Position += Force * Time.deltaTime;
            Force -= Velocity * Time.deltaTime;
            // Then we apply our current alpha to the text colour
            text.color = new Color(Color.r, Color.g, Color.b, Alpha);
            // Fading starts only once the remaining Duration is no more than AlphaDuration. With
            // 1.2 and 0.7, the last 0.7 s fade alpha from 1 to about 0.3.
            if (AlphaDuration >= Duration)
            {
                Alpha -= Time.deltaTime;
            }

            Duration -= Time.deltaTime;
        }
        else
        {
            // Reached every step once the time runs out or the text is not moving. OnPush
            // deactivates the object, which stops these calls.
            poolUnity.FloatingTextPoolManager.Push(this);
        }
    }

    #endregion //Private
}
