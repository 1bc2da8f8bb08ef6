/*
 * Fetches ranking pages from the game backend and keeps the last result of each kind in memory, so
 * repeat requests inside the refresh window are answered without a network call. Start subscribes
 * to the title-data event and opens both windows immediately. The loaded title data supplies the
 * window length and the statistic version used when posting scores. Top-of-board requests have
 * one window and cache, while around-player and single-player requests share a second window and
 * keep a cache each.
 * Results reach callers through callbacks only after the backend calls succeed, and any failure
 * calls the error callback.
 */
using static VelbetixServer;
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LeaderboardManager", menuName = "ScriptableObjects/Managers/LeaderboardManager")]
public class LeaderboardManager : SingletonScriptableObject<LeaderboardManager>
{
    /// <summary>
    /// One ranking row as handed to callers; isCurrentUser is true when the row's player id matches
    /// the logged-in account.
    /// </summary>
    [Serializable]
    public class UserInfo
    {
        public int position;
        public int value;
        public string name;
        public bool isCurrentUser;
    }

    /// <summary>
    /// Settings read from title data: refreshTime is the cache window in seconds, and version goes
    /// with every score update.
    /// </summary>
    private class TitleData
    {
        public string leadeboardName;
        public int leaderboardAmount = 5;
        public int leaderboardAroundPlayerAmount = 50;
        public int refreshTime = 300; //seconds
        public uint version = 0;
    }

    /// <summary>
    /// Earliest moment each kind of request may reach the server again; both start at Start's call
    /// time, so the first request of each kind always fetches.
    /// </summary>
    private DateTime nextLeadeboardCheck;
    private DateTime nextLeadeboardAroundCheck;
    private TitleData titleData;
    /// <summary>
    /// Caches keyed by leaderboard name. Each fetch clears its dictionary before adding, so each
    /// cache holds at most one board, and a name that is not cached is fetched whatever the window
    /// says.
    /// </summary>
    private Dictionary<string, UserInfo[]> userLeaderboard = new Dictionary<string, UserInfo[]>();
    private Dictionary<string, UserInfo[]> playerLeaderboard = new Dictionary<string, UserInfo[]>();
    private Dictionary<string, UserInfo[]> leaderboards = new Dictionary<string, UserInfo[]>();

    public override void Start()
    {
        DataManager.onLoadTitleData += LoadTitleData;
        nextLeadeboardAroundCheck = DateTime.Now;
        nextLeadeboardCheck = DateTime.Now;
    }

    private void LoadTitleData()
    {
        DataManager.LoadTitleData<TitleData>((data) =>
        {
            titleData = data;
        });
    }

    public void GetLeaderboardInfo(string leaderboardName, int amount, Action<UserInfo[]> resultCallback, Action errorCallback)
    {
        // CanCheckLeaderboard runs first and, when the window has passed, moves it forward before
        // the fetch. With refreshTime 300, a fetch at time T means requests for the same name
        // before T+300 get the cached array.
        if (!CanCheckLeaderboard() && leaderboards.ContainsKey(leaderboardName))
        {
            resultCallback(leaderboards[leaderboardName]);
            return;
        }

        // Without a login neither callback is invoked.
        if (!Login.isLogged)
            return;

        // The account is looked up first so each row's player id can be compared with the
        // caller's.
        User.Client.GetAccountInfo(
            (user) =>
            {
                Leaderboard.Client.GetLeaderboard(
                    leaderboardName,
                    amount,
                    (result) =>
                    {
                        List<UserInfo> userInfo = new List<UserInfo>();

                        // Clearing before Add also keeps Add from throwing when the same name is
                        // fetched again.
                        leaderboards.Clear();

                        foreach (var item in result)
                        {
                            userInfo.Add(new UserInfo()
                            {
                                position = item.Position,
                                value = item.StatValue,
                                name = item.DisplayName,
                                isCurrentUser = item.PlayFabId.Equals(user.PlayFabId)
                            });
                        }
                        // The cache and the callback receive separate arrays on this path.
                        leaderboards.Add(leaderboardName, userInfo.ToArray());
                        resultCallback(userInfo.ToArray());
                    },
                    () =>
                    {
                        errorCallback();
                    });
            },
            () =>
            {
                errorCallback();
            });
    }

    /// <summary>
    /// Same flow as GetLeaderboardInfo, but it uses the around-player window and cache.
    /// </summary>
    public void GetLeaderboardAroundPlayerInfo(string leaderboardName, int amount, Action<UserInfo[]> resultCallback, Action errorCallback)
    {
        if (!CanCheckAroundLeaderboard() && userLeaderboard.ContainsKey(leaderboardName))
        {
            resultCallback(userLeaderboard[leaderboardName]);
            return;
        }

        if (!Login.isLogged)
            return;

        User.Client.GetAccountInfo(
            (user) =>
            {
                Leaderboard.Client.GetLeaderboardAroundPlayer
                (
                    leaderboardName,
                    amount,
                    (result) =>
                    {
                        List<UserInfo> userInfo = new List<UserInfo>();

                        userLeaderboard.Clear();

                        foreach (var item in result)
                        {
                            userInfo.Add(new UserInfo()
                            {
                                position = item.Position,
                                value = item.StatValue,
                                name = item.DisplayName,
                                isCurrentUser = item.PlayFabId.Equals(user.PlayFabId)
                            });
                        }
                        userLeaderboard.Add(leaderboardName, userInfo.ToArray());
                        resultCallback(userInfo.ToArray());
                    },
                    () =>
                    {
                        errorCallback();
                    }
                );
            },
            () =>
            {
                errorCallback();
            });
    }

    /// <summary>
    /// Fetches one row around the player without an account lookup and marks it as the current
    /// user. It shares the around-player window but keeps its own cache, so its single row and
    /// GetLeaderboardAroundPlayerInfo's rows never stand in for each other.
    /// </summary>
    public void GetLeaderboardPlayer(string name, Action<UserInfo[]> resultCallback, Action errorCallback)
    {
        if (!CanCheckAroundLeaderboard() && playerLeaderboard.ContainsKey(name))
        {
            resultCallback(playerLeaderboard[name]);
            return;
        }
        if (!Login.isLogged)
            return;

        Leaderboard.Client.GetLeaderboardAroundPlayer
        (
              name,
              1,
            (x) =>
            {
                List<UserInfo> userInfo = new List<UserInfo>();

                playerLeaderboard.Clear();

                foreach (var item in x)
                {
                    userInfo.Add(new UserInfo()
                    {
                        position = item.Position,
                        value = item.StatValue,
                        name = item.DisplayName,
                        isCurrentUser = true
                    });
                }
                playerLeaderboard.Add(name, userInfo.ToArray());
                resultCallback(userInfo.ToArray());
            },
            () =>
            {
                errorCallback();
            }
        );
    }

    /// <summary>
    /// Returns true when the window has elapsed and then starts the next window from now, so any
    /// call that gets true uses up the window.
    /// </summary>
    private bool CanCheckLeaderboard()
    {
        int result = DateTime.Compare(DateTime.Now, nextLeadeboardCheck);
        if (result >= 0)
        {
            nextLeadeboardCheck = DateTime.Now;
            nextLeadeboardCheck = nextLeadeboardCheck.AddSeconds(titleData.refreshTime);
            return true;
        }
        return false;
    }

    private bool CanCheckAroundLeaderboard()
    {
        int result = DateTime.Compare(DateTime.Now, nextLeadeboardAroundCheck);
        if (result >= 0)
        {
            nextLeadeboardAroundCheck = DateTime.Now;
            nextLeadeboardAroundCheck = nextLeadeboardAroundCheck.AddSeconds(titleData.refreshTime);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same test as CanCheckLeaderboard but leaves the window unchanged, so callers can ask without
    /// using it up.
    /// </summary>
    public bool CanCheck()
    {
        int result = DateTime.Compare(DateTime.Now, nextLeadeboardCheck);
        return result >= 0;
    }

    /// <summary>
    /// Posts the value under the title-data version; calls made while logged out do nothing.
    /// </summary>
    public void UpdateRanking(string leaderboardName, int value)
    {
        if (Login.isLogged)
            Statistics.Client.UpdateStatistic(
                    leaderboardName,
                    titleData.version,
                    value);
    }
}
