/*
 * Persists per-type save objects as JSON, keyed by each type's full name, in PlayerPrefs and, when
 * logged in, in remote user data through Data.Client. Saving and loading are event-driven. Callers
 * subscribe to onSaveUserData and push their objects with SaveUserData. They subscribe to
 * onLoadUserData or onLoadTitleData and pull objects with LoadUserData or LoadTitleData while the
 * loaded dictionaries are filled. On load, a timestamp comparison decides whether the remote or
 * the local copies win for the whole session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static VelbetixServer;
using UnityEngine;

[CreateAssetMenu(fileName = "DataManager", menuName = "ScriptableObjects/Managers/DataManager")]
public class DataManager : SingletonScriptableObject<DataManager>
{
    public delegate void OnAction();
    /// <summary>
    /// Subscribers must call SaveUserData, LoadUserData or LoadTitleData from inside these
    /// callbacks, because the staging dictionaries are cleared or refilled around each invocation.
    /// </summary>
    public static OnAction onSaveUserData, onLoadUserData, onLoadTitleData;

    /// <summary>
    /// Stays false until set elsewhere, so no save happens before then, including the one on quit.
    /// </summary>
    [HideInInspector]
    public bool canSave = false;

    /// <summary>
    /// Decides whether LoadUserData reads the server copy or PlayerPrefs; each LoadAllUserData run
    /// sets it.
    /// </summary>
    static bool hasServerPriority = true;
    static Dictionary<string,string> userDatasLoaded = new Dictionary<string, string>();
	static Dictionary<string,string> titleDatasLoaded = new Dictionary<string, string>();
	static Dictionary<string,string> userDatasToSave = new Dictionary<string, string>();

	/// <summary>
	/// Holds only the time of the last local save, stored in PlayerPrefs under its own type name
	/// and compared with server timestamps.
	/// </summary>
	[System.Serializable]
	private class UserData{
		public long ticks;
		
	}

    public override void Awake()
    {
		
        canSave = false;
    }

    public override void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && canSave)
        {
            SaveAllUserData();
        }
    }

    public override void OnApplicationQuit()
    {
        SaveAllUserData();
    }
		

    [ContextMenu("SaveAllUserData")]
    public void saveAllUserData()
    {
        SaveAllUserData();
    }

    public static void SaveAllUserData()
    {
		
		if (!SingletonScriptableObject<DataManager>.Instance.canSave)
        {
            return;
        }

        if (onSaveUserData != null)
        {
            // Cleared first so only objects pushed during this save pass are uploaded.
            userDatasToSave.Clear();

            onSaveUserData();

           // The UTC save time is written after the subscribers have run, so it is not older than
           // the data it covers.
           DataManager.SavePlayerPrefsData(new DataManager.UserData{ticks = System.DateTime.UtcNow.Ticks});
		
            
			//Para volcar al servidor solo los datos que han cambiado.
			//Hacer cada una de estas llamadas de 10 en 10
            if (Login.isLogged)
            {
				// Uploads in chunks of at most 10 entries. With 25 entries n is 3, giving entries
				// 0-9, 10-19 and 20-24. With 20 entries the third chunk is empty and is skipped.
				for (int i = 0, n = (userDatasToSave.Count / 10) + 1; i < n; i++)
                {
					int iStart = 10 * i;
					int iEnd = (i+1) * 10;
					Dictionary<string, string> dataDictionary = userDatasToSave.Skip(iStart).Take(iEnd - iStart).ToDictionary(k => k.Key, v => v.Value);
					if (dataDictionary != null && dataDictionary.Count > 0)
					{
						Data.Client.SetUserData(dataDictionary);
					}
					
				}
            }
        }

		return;
	}

	public static IEnumerator LoadAllUserData()
	{
		if(Login.isLogged)
        {
			bool dataLoaded = false;
            Data.Client.GetUserData((result) =>
                {
                    if (onLoadUserData != null)
                    {
                        DateTime lastSync = new DateTime();
                        userDatasLoaded.Clear();
                        foreach (string key in result.Keys)
                        {
                            userDatasLoaded[key] = result[key].Value;
                            if(DateTime.Compare(lastSync, result[key].LastUpdated) < 0) {
                                lastSync = result[key].LastUpdated;
                            }
                        }
                        //Le sumo 5 segundos de buffer
                        lastSync = lastSync.AddSeconds(5);
                        if(PlayerPrefs.HasKey( typeof(UserData).ToString() ))
                        {

                            DateTime localSync = new DateTime(DataManager.LoadPlayerPrefsData<UserData>().ticks);
                            // The server wins when its newest update plus five seconds is not
                            // older than the local save. Server at T and local at T+3s keeps
                            // server data, while local at T+7s keeps local data; with no local
                            // timestamp the server wins.
                            hasServerPriority = DateTime.Compare(lastSync, localSync) >= 0;
						}
                        else
                        {
                            hasServerPriority = true;
                        }
                        onLoadUserData();
                        // Cleared right after the callbacks, so LoadUserData calls made later with
                        // server priority return new T().
                        userDatasLoaded.Clear();
                    }
                    dataLoaded = true;
                },

                () =>
                {
                    if (onLoadUserData != null)
                    {
                        // A failed request falls back to PlayerPrefs for every type.
                        hasServerPriority = false;
                        onLoadUserData();
                    }
                    dataLoaded = true;

                }

            );
            yield return new WaitUntil( () => dataLoaded );
        }
        else if (onLoadUserData != null)
        {
            hasServerPriority = false;
            onLoadUserData();
        }

    }

	public static IEnumerator LoadAllTitleData()
	{
        if (Login.isLogged)
        {
            bool titlesLoaded = false;
            Data.Client.GetTitlesData(
                (result) =>
                {

                if (onLoadTitleData != null)
                {
                    titleDatasLoaded.Clear();
                    foreach (string key in result.Keys)
                    {
                        titleDatasLoaded[key] = result[key];
                    }
                    onLoadTitleData();
                    titleDatasLoaded.Clear();
                }
                titlesLoaded = true;
                },
                () => {

                    if (onLoadTitleData != null)
                    {
                        onLoadTitleData();
                    }
                    titlesLoaded = true;
                }
            );
            yield return new WaitUntil(() => titlesLoaded);
        }
        else if (onLoadTitleData != null)
                {
                    onLoadTitleData();
                }

        }

	public static void SaveUserData(System.Object data)
	{
        // One slot per type: a second save of the same type in one pass replaces the first, and
        // each save is also written to PlayerPrefs at once.
        userDatasToSave[data.GetType().ToString()] = JsonUtility.ToJson(data);
		SavePlayerPrefsData(data);
	}

	private static void SavePlayerPrefsData(System.Object data)
	{

        Debug.Log("Guardado "+  data.GetType().ToString());
        PlayerPrefs.SetString( data.GetType().ToString(), JsonUtility.ToJson(data));
    }

	public static void LoadUserData<T>(System.Action<T> resultCallback) where T : new()
    {
        if (hasServerPriority)
        {
            if (userDatasLoaded.ContainsKey(typeof(T).ToString()))
            {
                resultCallback(JsonUtility.FromJson<T>(userDatasLoaded[typeof(T).ToString()]));
            }else 
            {
                resultCallback(new T());
            }
        }
        else
        {
            resultCallback(LoadPlayerPrefsData<T>());
        }
    }

    public static void LoadTitleData<T>(System.Action<T> resultCallback)  where T : new()
    {
        if (Login.isLogged)
        {
            if (titleDatasLoaded.ContainsKey(typeof(T).ToString()))
            {
                // The server copy overwrites the local cache so it can serve as the fallback on a
                // later failed or offline load.
                SavePlayerPrefsData(JsonUtility.FromJson<T>(titleDatasLoaded[typeof(T).ToString()]));
                resultCallback(JsonUtility.FromJson<T>(titleDatasLoaded[typeof(T).ToString()]));
            }
            else
            {
                // Nothing loaded at all means the request failed, so the stored copy stands in.
                resultCallback(titleDatasLoaded.Count == 0 ? LoadPlayerPrefsData<T>() : new T());
            }


        }
        else
        {
            resultCallback(LoadPlayerPrefsData<T>());
        }

    }

    private static T LoadPlayerPrefsData<T>() where T : new()
    {

        // Type.ToString gives the namespace-qualified name, so renaming or moving a type leaves
        // its old entry unread and a fresh default instance is returned.
        if (PlayerPrefs.HasKey(typeof(T).ToString()))
        {
            string data = PlayerPrefs.GetString(typeof(T).ToString());
            return JsonUtility.FromJson<T>(data);
        }
        else
        {
            return new T();
        }
    }

}
