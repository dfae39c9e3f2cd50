/*
 * Animates an Image's fill amount toward value / max over fillTime seconds, or sets it at once.
 * SetProgress starts from the current fill, so a new call during an animation goes on smoothly
 * from where the bar is.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    [SerializeField]
    private Image fillImage;
    [SerializeField]
    private float fillTime = 0.5f;

    private float startFill;
    private float targetFill;
    private float fillTimer;
    private bool isFilling;

    #region Public
    public void SetProgressInstantly(float value, float max)
    {
        isFilling = false;
        fillImage.fillAmount = value / max;
    }

    public void SetProgress(float value, float max)
    {
        startFill = fillImage.fillAmount;
        targetFill = value / max;
        fillTimer = 0f;
        isFilling = true;
    }
    #endregion //Public

    #region Private
    void Update()
    {
        if (!isFilling)
        {
            return;
        }

        fillTimer += Time.deltaTime;
        // Lerp clamps t to 1. For example, with fillTime 0.5, a timer of 0.6 s still lands exactly
        // on targetFill.
        fillImage.fillAmount = Mathf.Lerp(startFill, targetFill, fillTimer / fillTime);

        if (fillTimer >= fillTime)
        {
            isFilling = false;
        }
    }
    #endregion //Private
}
