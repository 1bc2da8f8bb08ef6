/*
 * Loads one XML text table at a time from the configured TextAssets and serves texts by id to the
 * UI label components. ChangeLanguage finds the asset whose name equals the language's enum name,
 * falling back to the default asset and English. It then deserializes the table, stores the choice
 * in PlayerPrefs and raises onLanguageChanged so listeners redraw. Awake applies the PlayerPrefs
 * choice first. Start subscribes to DataManager's load and save events, so the user's saved choice
 * can later override it.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

using Debug = UnityEngine.Debug;

[CreateAssetMenu(fileName = "LanguageManager", menuName = "ScriptableObjects/Managers/LanguageManager")]
public class LanguageManager : SingletonScriptableObject<LanguageManager>
{
    /// <summary>
    /// The currently loaded text table. If it is still null, GetText reloads it from
    /// _selectedLanguage.
    /// </summary>
    private Language _language;

    [SerializeField]
    private TextAsset defaultXML;
    [SerializeField]
    private TextAsset[] languagesXML;

    [Serializable]
    private class UserData
    {
        public bool languageDetected;
        public SystemLanguage language = SystemLanguage.English;
    }
    
    public delegate void OnAction();
    public static OnAction onLanguageChanged;

    private SystemLanguage _selectedLanguage;
    /// <summary>
    /// Every assignment, even of the same language, raises onLanguageChanged.
    /// </summary>
    public SystemLanguage selectedLanguage
    {
        get
        {
            return _selectedLanguage;
        }
        private set
        {
            _selectedLanguage = value;
            if(onLanguageChanged != null)
            {
                onLanguageChanged();
            }
        }
    }

    private bool languageDetected = false;
    
    /// <summary>
    /// Applies the language stored in PlayerPrefs, or the system language when none is stored.
    /// </summary>
    public override void Awake()
    {
        ResetData();
    }

    public override void Start()
    {
        if(defaultXML == null)
        {
            Debug.LogError("Falta decir que idioma es el predeterminado.");
        }
        // Subscribed here so DataManager's load and save also carry the chosen language.
        DataManager.onLoadUserData += LoadData;
        DataManager.onSaveUserData += SaveData;
    }
    
    private void LoadData()
    {
        DataManager.LoadUserData<UserData>(result =>
        {
            if(result == null)
            {
                return;
            }
            Debug.Log(result.language + " " + result.languageDetected);
            languageDetected = result.languageDetected;

            // Until saved data marks the language as detected, the device language is used; after
            // that, the saved language wins.
            ChangeLanguage(languageDetected ? result.language : Application.systemLanguage);
            // Marks detection as done, so the next save keeps whichever language is now selected.
            languageDetected = true;
            isLoaded = true;
        });
    }

    private void SaveData()
    {
        // Nothing is saved until LoadData has received saved data.
        if (!isLoaded)
        {
            return;
        }
        DataManager.SaveUserData(new UserData()
        {
            language = selectedLanguage,
            languageDetected = languageDetected
        });
    }

    private void ResetData()
    {
        languageDetected = false;
        SystemLanguage language = (SystemLanguage)PlayerPrefs.GetInt("HQYEPANVCBAS346", (int)Application.systemLanguage);
        ChangeLanguage(language);
    }

    public string GetText(string id)
    {
        if (_language == null)
        {
            ChangeLanguage(_selectedLanguage);
        }

        return _language.GetTextById(id);
    }

    public string GetText(string id, string posText)
    {
        return GetText(id) + posText;
    }

    public string GetText(string preText, string id, string posText)
    {
        return preText + GetText(id) + posText;
    }

    public void ChangeLanguage(SystemLanguage systemLanguage)
    {
        // Both Chinese variants share a single asset; for example, ChineseTraditional looks for an
        // asset named "Chinese".
        if (systemLanguage == SystemLanguage.ChineseSimplified || systemLanguage == SystemLanguage.ChineseTraditional)
        {
            systemLanguage = SystemLanguage.Chinese;
        }

        // Asset names must equal the SystemLanguage name exactly, such as "French".
        TextAsset text = Array.Find(languagesXML, l => l.name.Equals(systemLanguage.ToString()));
        if (text == null)
        {
            Debug.LogError("No existe el fichero para el lenguaje: " + systemLanguage);
            // Fallback: the default asset is loaded and the language is reported as English.
            text = defaultXML;
            systemLanguage = SystemLanguage.English;
        }
        
        StringReader reader = new StringReader(text.text);
        XmlSerializer serializer = new XmlSerializer(typeof(Language));
        _language = serializer.Deserialize(reader) as Language;
        reader.Close();

        selectedLanguage = systemLanguage;
        // Persisted so ResetData picks the same language at the next start.
        PlayerPrefs.SetInt("HQYEPANVCBAS346", (int)selectedLanguage);
    }

    /// <summary>
    /// Returns the asset names, sorted alphabetically.
    /// </summary>
    public string[] GetLanguages()
    {
        List<string> languages = new List<string>();

        foreach(TextAsset text in languagesXML)
        {
            languages.Add(text.name);
        }
        languages.Sort();

        return languages.ToArray();
    }
}
