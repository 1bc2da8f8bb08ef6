/*
 * Shows a rewarded video from the rewardedVideo placement through Unity Ads and maps its result to
 * caller callbacks and public events. RewardVideo stores the caller's callbacks and tag in fields
 * that HandleShowResult reads later. Only one request can be pending at a time, and a new call
 * replaces the earlier callbacks.
 */
using UnityEngine;
using UnityEngine.Advertisements;

[CreateAssetMenu(fileName = "UnityAdsManager", menuName = "ScriptableObjects/Managers/UnityAdsManager")]
public class UnityAdsManager : SingletonScriptableObject<UnityAdsManager>
{
    public delegate void OnAdsEvent(string id);
    private System.Action reward, skipped;
    private string tag;
    public OnAdsEvent onAdRequested, onAdCompleted, onAdSkipped ,onAdFailed;

    public void RewardVideo(System.Action reward,System.Action skipped, string tag)
    {
        // A null, empty or whitespace-only tag is replaced with default.
        if (tag == null || tag.Trim().Length == 0)
        {
            tag = "default";
        }

        this.tag = tag;
        this.reward = reward;
        this.skipped = skipped;
        ShowRewardedAd(tag);
    }
    
    void ShowRewardedAd(string tag)
    {
        // When no ad is ready nothing is shown and no callback or event fires, so callers can
        // check isVideoReady first.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            if (onAdRequested != null)
            {
                onAdRequested(tag);
            }
            

            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }
    
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if (onAdCompleted != null)
                {
                    onAdCompleted(tag);
                }

                reward();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                if (onAdSkipped != null)
                {
                    onAdSkipped(tag);
                }

                skipped();
                break;
            // A failed show also runs the skipped callback, so callers get no reward on either
            // path.
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                if (onAdFailed != null)
                {
                    onAdFailed(tag);
                }
                
                skipped();
                break;
        }
    }

    public bool isVideoReady()
    {
        return Advertisement.IsReady("rewardedVideo");
    }
}
