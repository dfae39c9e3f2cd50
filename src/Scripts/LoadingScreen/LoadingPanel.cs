/*
 * Hides its CanvasGroup on Start; Show makes it fully opaque while a scene loads.
 */
using UnityEngine;

public class LoadingPanel : MonoBehaviour
{
    private CanvasGroup panel;

    public void Show()
    {
        panel.alpha = 1f;
    }

    void Awake()
    {
        panel = GetComponent<CanvasGroup>();
    }

    void Start()
    {
        panel.alpha = 0f;
    }
}
