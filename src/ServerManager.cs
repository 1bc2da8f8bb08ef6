using System;
using System.Collections.Generic;
using UnityEngine;
using static VelbetixServer;
using Random = UnityEngine.Random;

[CreateAssetMenu(fileName = "ServerManager", menuName = "ScriptableObjects/Managers/ServerManager")]
public class ServerManager : SingletonScriptableObject<ServerManager>
{
    #region SERVER MANAGER STRUCTS

    [System.Serializable]
    private class UserData
    {
        public bool t = true; // First time
        public bool r; // Is Rated?
        public int rt = 1; // Num of times the user showed rate preference.
        public int[] sm = new int[0]; // Ids of the followed social medias.
    }

    #endregion

    #region SERVER MANAGER PROPERTIES

    public static string nickName { get; private set; }
    [SerializeField] private int numOfRateTimes;
    public static bool isRated { get; private set; }
    public static bool firstTime { get; private set; }
    [SerializeField] private int phasesForRate = 5;

    [SerializeField] private SocialMedia[] medias;
    private bool socialFollow; // If someone clicked on a social media button.
    private int privacyAccepted;
    private SocialMedia mediaFollow;

    #endregion

    #region SERVER MANAGER EVENTS

    public delegate void OnServerManagerEvent();
    public delegate void OnServerManagerStringEvent(int value);
    public delegate void OnShareEvent(string tag);

    public OnServerManagerEvent onAppRated;
    public OnServerManagerEvent onFirstTime;
    public OnServerManagerEvent onNameSaved;
    public OnServerManagerStringEvent onSocialFollow;
    public OnShareEvent onShare;

    #endregion

    #region OVERRIDE METHODS

    public override void OnApplicationPause(bool pauseStatus)
    {
        // To avoid load data if the game is closed before load events.       
        if (!DataManager.Instance.canSave) return;
        
        if (!pauseStatus && socialFollow) 
        {
            socialFollow = false;
            mediaFollow = null;
        }
    }

    public override void Awake()
    {        
        ResetData();
    }

    public override void Start()
    {
        DataManager.onSaveUserData += SaveData;
        DataManager.onLoadUserData += LoadData;

        privacyAccepted = PlayerPrefs.GetInt("DA98U3289FJA0AEDF", 0);
    }

    #endregion

    #region HANDLING GETTER AND SETTERS

    private void SaveData()
    {
        if (!isLoaded) return;

        var sms = new List<int>();
        foreach (var sm in medias)
        {
            if (sm.followed) sms.Add(sm.id);
        }

        var data = new UserData
        {
            t = firstTime,
            r = isRated,
            rt = numOfRateTimes,
            sm = sms.ToArray()
        };

        DataManager.SaveUserData(data);
    }

    private void LoadData()
    {
        DataManager.LoadUserData<UserData>(result =>
        {
            if (result != null)
            {
                firstTime = result.t;
                isRated = result.r;
                numOfRateTimes = result.rt;
                foreach (var sm in medias)
                {
                    if (result.sm != null && Array.IndexOf(result.sm, sm.id) >= 0) sm.followed = true;
                }
            }
            
            isLoaded = true;
            if (firstTime)
                ResourceManager.Instance.ManagePanel("NamePanelUI");
        });
    }

    public void NameIntroduced()
    {
        firstTime = false;
    }

    private void ResetData()
    {
        nickName = String.Empty;
        isRated = false;
        firstTime = true;
        numOfRateTimes = 0;
    }

    public void RateApp()
    {
        isRated = true;
        
#if UNITY_ANDROID
        Application.OpenURL("market://details?id=com.example.restaurantgame");
#else
        Application.OpenURL("itms-apps://itunes.apple.com/app/APP_ID");
#endif

        if (onAppRated != null)
            onAppRated();
    }

    public void NotRateApp()
    {
        ++numOfRateTimes;
    }
    #endregion

    #region PRIVACY POLICY METHODS METHODS

    public void ShowPrivacyPolicy()
    {
        Application.OpenURL("http://gamestudio.example/privacy-policy/");
    }
    
    public void AcceptPrivacyPolicy()
    {
        privacyAccepted = 1;
        PlayerPrefs.SetInt("DA98U3289FJA0AEDF", privacyAccepted);
    }

    public bool PrivacyAccepted()
    {
        return privacyAccepted == 1 ? true : false;
    }

    #endregion

    #region NAME METHODS
    public void NameChanged(string name)
    {
        nickName = name;
    }
    
    public void SaveNameToServer(System.Action resultCallback = null, System.Action errorCallback = null)
    {
        if (!Login.isLogged)
        {
            if (errorCallback != null) errorCallback();
            return;
        }

        User.Client.UpdateDisplayName(nickName, () =>
        { 
            if (resultCallback != null) resultCallback();
            if (onNameSaved != null) onNameSaved();
        }, errorCallback);
    }

    #endregion

    #region SOCIAL METODS

    public void SocialFollow(SocialMedia sm)
    {
        if (sm.followed) return;

        sm.followed = true;
        socialFollow =  true;
        mediaFollow = sm;
        if (!string.IsNullOrEmpty(sm.url))
            Application.OpenURL(sm.url);
        if (onSocialFollow != null)
            onSocialFollow(sm.id);
        
        AnalyticsHelper.Instance.SocialMediaClicked(sm.title);
    }

    public SocialMedia[] socialMedias()
    {
        return medias;
    }

    public void ShareOnTwitter(string text, string tag)
    {
        Application.OpenURL("http://twitter.com/home?status=@GameStudio " + Uri.EscapeDataString(text));
        
        if (onShare != null)
            onShare(tag);
    }
    #endregion
}

[Serializable]
public class SocialMedia {
    public int id;
    public string title;
    public float reward;
    public Sprite icon;
    public bool followed;
    public string url;
}
