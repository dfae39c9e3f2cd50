using UnityEngine;

/// <summary>
/// The floating text manager handles a pool of floating texts to display 
/// </summary>
public class FloatingTextManager : MonoBehaviour
{
	public static FloatingTextManager Instance { get { return instance; } }
    
    [SerializeField]
    private FloatingText prefab;
    
    private static FloatingTextManager instance;

    private PoolUnityObject poolUnity;

    #region Public

    /// <summary>
    /// Creates a floating text at the requested screen position
    /// 
    /// <see cref="FloatingText"/>
    /// </summary>
    /// <param name="text">The string text to display</param>
    /// <param name="pos">The world position (screen space) at which to display the FloatingText.</param>
    public void CreateFloatingTextAt(string text, Vector2 pos)
    {
        CreateText(text, pos, 45, Color.white);
    }

    public void CreateRareFloatingTextAt(string text, Vector2 pos)
    {
        CreateText(text, pos, 60, new Color(1f, 0.7215f, 0.4724f));
    }

    public void CreateRedFloatingTextAt(string text, Vector2 pos)
    {
        CreateText(text, pos, 45, new Color(1f, 0.25f, 0.25f));
    }

    public void CreateGreenFloatingTextAt(string text, Vector2 pos)
    {
        CreateText(text, pos, 45, new Color(0.596f, 0.89f, 0.498f));
    }

    public void CreateSmallABitRareFloatingTextAt(string text, Vector2 pos)
    {
        CreateText(text, pos, 30, new Color(0.949f, 0.803f, 0.635f));
    }

    #endregion //Public

    #region Private

    void Awake ()
	{
		// The static Instance holds whichever manager ran Awake last.
		instance = this;
        poolUnity = FindObjectOfType<PoolUnityObject>();
    }

    void Start()
    {
        // Prewarms the pool with four texts, each created and pushed straight back (deactivated).
        for (int i = 0; i < 4; i++)
        {
            FloatingText f = poolUnity.FloatingTextPoolManager.PopOrCreate(prefab);
            poolUnity.FloatingTextPoolManager.Push(f);
        }
    }

    private void CreateText (string text, Vector2 pos, int textSize, Color color)
    {
        float number;
        // float.TryParse uses the current culture. A numeric string like "12500" is redrawn by
        // FormatNumber as "12.5K".
        bool isNumber = float.TryParse(text, out number);
        if (isNumber)
        {
            text = GUIManager.FormatNumber(number);
        }
        
        // Example: pos (1.5, 2) becomes (150, 200). The text rises at 320 with 650 deceleration
        // and drifts against the sign of the random x value. It lives 1.2 s and fades during the
        // last 0.7 s.
        FloatingText f = poolUnity.FloatingTextPoolManager.PopOrCreate(prefab);
        // This scales the source position into canvas units
        pos *= 100;
        // Then we finally start moving it with specific values for velocity force and so on
        f.StartMoving(text, pos, new Vector2(Random.Range(-100f, 100f), 650), new Vector2(0, 320f), 1.2f, textSize, color, 0.7f);
    }

    #endregion //Private
}
