using UnityEngine.Advertisements;

/// <summary>
/// Rewarded ads: the batch is accelerated when the ad has been watched to the end.
/// </summary>
public class AdsController : Singleton<AdsController>
{
    public string rewardedPlacementId = "rewardedVideo";

    public void AccelerateBatchAd()
    {
        if (!Advertisement.IsReady(rewardedPlacementId)) return;

        Advertisement.Show(rewardedPlacementId, new ShowOptions() { resultCallback = OnAccelerateBatchAdResult });
    }

    private void OnAccelerateBatchAdResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            BatchController.instance.AccelerateWithAd();
        }
    }
}
