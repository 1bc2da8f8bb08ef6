/*
 * Holds the music and effects volumes, passes changes to the audio manager, and saves and restores
 * them through DataManager's user-data events. Awake sets both volumes to 1, and Start subscribes
 * to the load and save events. SaveData writes only once isLoaded is set, which LoadData does, so
 * the defaults do not replace stored values.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "OptionsManager", menuName = "ScriptableObjects/Managers/OptionsManager")]
public class OptionsManager : SingletonScriptableObject<OptionsManager>
{
    public delegate void OnOptionsManagerEvent(string value);
    public OnOptionsManagerEvent onUrlOpened;

    public float musicValue { get; private set; }
    public float fxValue { get; private set; }

    [System.Serializable]
    private class UserData
    {
        public float musicValue = 1f;
        public float fxValue = 1f;
    }

    public override void Awake()
    {
        ResetData();
    }

    public override void Start()
    {
        DataManager.onLoadUserData += LoadData;
        DataManager.onSaveUserData += SaveData;
    }

    private void SaveData()
    {
        if (!isLoaded)
            return;
        // Values are stored rounded to two decimals: 0.756 becomes 75.6, rounds to 76, and is
        // saved as 0.76.
        DataManager.SaveUserData(new UserData
        {
            musicValue = Mathf.Round(musicValue * 100f) / 100f,
            fxValue = Mathf.Round(fxValue * 100f) / 100f
        });
    }

    private void LoadData()
    {
        DataManager.LoadUserData<UserData>((data) =>
        {
            musicValue = data.musicValue;
            fxValue = data.fxValue;
            isLoaded = true;
        });
    }

    private void ResetData()
    {
        musicValue = fxValue = 1f;
    }

    public void ChangeLanguage(int index)
    {
        // The language entry at index must be a SystemLanguage member name, and Enum.Parse turns
        // it into the value passed on.
        SystemLanguage systemLanguage = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), SingletonScriptableObject<LanguageManager>.Instance.GetLanguages()[index]);
        SingletonScriptableObject<LanguageManager>.Instance.ChangeLanguage(systemLanguage);
    }

    public void ChangeMusic(float value)
    {
        musicValue = value;
        SingletonScriptableObject<AudioManager>.Instance.SetVolumeMusic(musicValue);
    }

    public void ChangeFX(float value)
    {
        fxValue = value;
        SingletonScriptableObject<AudioManager>.Instance.SetVolumeEffects(fxValue);
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
        if (onUrlOpened != null)
            onUrlOpened(url.Replace("https://www.", string.Empty).Replace(".com", string.Empty));
    }
}
