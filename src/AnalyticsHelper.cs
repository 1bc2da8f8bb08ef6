/*
 * Reports gameplay, sharing, rating and ad events to Unity Analytics as custom events. Start
 * subscribes one handler to each source event. Every handler except Rated puts its single argument
 * into a one-entry parameter dictionary under a fixed key and sends it through LogCustomEvent.
 * Rated sends the bare event name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

[CreateAssetMenu(fileName = "AnalyticsHelper", menuName = "ScriptableObjects/Managers/AnalyticsHelper")]
public class AnalyticsHelper : SingletonScriptableObject<AnalyticsHelper>
{
    public override void Start()
    {
        // VideoRequested is fed by the ads manager's onAdCompleted, so it records finished ads,
        // with that manager's string argument stored as video_type.
        SingletonScriptableObject<GoogleAdsManager>.Instance.onAdCompleted += VideoRequested;
        SingletonScriptableObject<OptionsManager>.Instance.onUrlOpened += SocialMediaClicked;
        SingletonScriptableObject<ServerManager>.Instance.onShare += Share;
        GameManager.Instance.onGameOverPoints += GamesPlayed;
        OurAdUI.onAdShown += VelbetixAdsShown;
        OurAdUI.onAdClicked += VelbetixAdsClicked;
        SingletonScriptableObject<ServerManager>.Instance.onAppRated += Rated;
    }
    
    public void VideoRequested(string videoType)
    {
      Dictionary<string, object> eventData = new Dictionary<string, object>();
          eventData.Add("video_type", videoType);
          LogCustomEvent("VideoRequested", eventData);
    }
    public void SocialMediaClicked(string type)
    {
      Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("type", type);
        LogCustomEvent("SocialMediaClicked", eventData);
    }
    public void Share(string tag)
    {
      Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("tag", tag);
        LogCustomEvent("Share", eventData);
    }

    /// <summary>
    /// The count arrives as an int from the game over event and is stored boxed in the
    /// object-valued dictionary, so it stays numeric rather than text.
    /// </summary>
    public void GamesPlayed(int amount)
    {
      Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("games", amount);
        LogCustomEvent("GamesPlayed", eventData);
    }
     public void VelbetixAdsShown(string ad)
    {
      Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("name", ad);
        LogCustomEvent("VelbetixAdsShown", eventData);
    }
     public void VelbetixAdsClicked(string ad)
    {
      Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("name", ad);
        LogCustomEvent("VelbetixAdsClicked", eventData);
    }

     public void Rated()
    {
        LogCustomEvent("Rated");
    }

    private void LogCustomEvent(string eventName, Dictionary<string, object> eventData)
    {
      Analytics.CustomEvent(eventName, eventData);
    }

    /// <summary>
    /// Both overloads pass straight to Analytics.CustomEvent; this one-argument form sends an event
    /// with no parameters.
    /// </summary>
    private void LogCustomEvent(string eventName)
    {
      Analytics.CustomEvent(eventName);
    }
  
}
