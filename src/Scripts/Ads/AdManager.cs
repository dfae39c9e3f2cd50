using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// class, that responsible for showing ads (Unity Ads)
/// </summary>
public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Unity Ads game id
    /// </summary>
    [SerializeField]
    private string gameId = "1234567";

    /// <summary>
    /// placement of the interstitial ad
    /// </summary>
    [SerializeField]
    private string interstitialPlacementId = "video";

    /// <summary>
    /// placement of the rewarded ad
    /// </summary>
    [SerializeField]
    private string rewardedPlacementId = "rewardedVideo";

    /// <summary>
    /// is Unity Ads initialized in test mode
    /// </summary>
    private const bool isTestMode = false;

    /// <summary>
    /// time (in seconds, unscaled) before which no interstitial ad is shown
    /// </summary>
    private float nextAdShowTime;

    /// <summary>
    /// is an interstitial ad ready and its delay is over
    /// </summary>
    public bool ReadyToShowInterstitialAd()
    {
        return Advertisement.IsReady(interstitialPlacementId) && Time.unscaledTime >= nextAdShowTime;
    }

    /// <summary>
    /// show an interstitial ad
    /// </summary>
    /// <param name="callback">gets the result when the ad is over</param>
    /// <returns>is the ad shown</returns>
    public bool ShowInterstitialAd(System.Action<ShowResult> callback)
    {
        if (!Advertisement.IsReady(interstitialPlacementId))
        {
            return false;
        }

        Advertisement.Show(interstitialPlacementId, new ShowOptions { resultCallback = callback });
        return true;
    }

    /// <summary>
    /// delay the next interstitial ad
    /// </summary>
    /// <param name="seconds">delay in seconds</param>
    public void SetTimeToNextAdShow(float seconds)
    {
        nextAdShowTime = Time.unscaledTime + seconds;
    }

    /// <summary>
    /// show a rewarded ad
    /// </summary>
    /// <param name="callback">gets the result when the ad is over</param>
    public void ShowRewardedAd(System.Action<ShowResult> callback)
    {
        Advertisement.Show(rewardedPlacementId, new ShowOptions { resultCallback = callback });
    }

    /// <summary>
    /// this gameobject won't be destroyed during loading levels
    /// initializing Unity Ads
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        Advertisement.Initialize(gameId, isTestMode);
    }
}
