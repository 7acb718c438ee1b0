using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the rewarded video; watched to the end, it unlocks the skin in view.
/// </summary>
public class ShowUnityAd : MonoBehaviour
{
    public void WatchVideo()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
            ScreenController.instance.UpdateLock();
    }
}
