using System;
using Ads;

/// <summary>
/// Shows the ad network's banner, interstitial and rewarded videos with the ids in Config.
/// </summary>
public class AdSystem : SingletonMonoBehaviour<AdSystem>
{
    public void Init(string appID)
    {
        AdNetwork.Initialize(appID);
    }

    public void ShowBanner()
    {
        AdNetwork.ShowBanner(Config.Instance.AdSystemAppID);
    }

    public void ShowInterstitialVideo()
    {
        AdNetwork.ShowInterstitial(Config.Instance.AdSystemInterstitialID);
    }

    /// <summary>
    /// onCompleted runs when the video was watched to the end, onFailed otherwise.
    /// </summary>
    public void ShowRewardedVideo(Action onCompleted, Action onFailed = null)
    {
        AdNetwork.ShowRewardedVideo(Config.Instance.AdSystemRewardedID, watched =>
        {
            if (watched)
            {
                onCompleted();
            }
            else if (onFailed != null)
            {
                onFailed();
            }
        });
    }
}
