/*
 * Wraps the PlayFab client SDK in nested static classes grouped by area: login, statistics,
 * account and friends, player and title data, leaderboards, economy, push notifications and
 * content. Every method with a body fills one request object, makes one asynchronous
 * PlayFabClientAPI call and returns before the server answers. When the response arrives, a
 * success handler logs and usually hands one field of the result to the caller's callback. An
 * error handler logs the error report and, in some methods, invokes an optional error callback.
 * The only state kept here is Login.playFabID, written by logins that succeed. The other groups
 * act on the session a Login method opens, so a login has to succeed first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Main class for the solution
/// </summary>
public static class VelbetixServer
{
    #region Login
    /// <summary>
    /// Log in methods for the server
    /// </summary>
    public static class Login
    {
        #region Anonymous
        /// <summary>
        /// Log in anonymously
        /// </summary>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void Anonymous(Action resultCallback, Action errorCallback = null)
        {
            // The device's unique identifier is sent as the custom ID. With CreateAccount set to
            // true, an unknown identifier creates a new account rather than failing, so the first
            // launch on a device registers it and later launches sign back into the same account.
            // TitleId comes from the SDK's global settings, so it must be configured before this
            // runs.
            LoginWithCustomIDRequest request = new LoginWithCustomIDRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                CreateAccount = true,
                CustomId = SystemInfo.deviceUniqueIdentifier
            };

            // The call is asynchronous and this method returns right away. Exactly one of the two
            // lambdas runs later, once the server has answered.
            PlayFabClientAPI.LoginWithCustomID(request, (result) =>
            {
                // OnSuccess runs before the caller's callback so that Login.playFabID already
                // holds the new id when resultCallback reads it.
                OnSuccess(result);
                // resultCallback is invoked without a null check, so callers must always pass one.
                // Only errorCallback is optional.
                resultCallback();
            }, (error) =>
            {
                // The shared failure handler only logs. It leaves playFabID untouched, so after a
                // failed login the property still holds the id from any earlier successful login.
                OnFailure(error);
                // The null-conditional call skips a missing errorCallback, and the failure is then
                // visible only in the log.
                errorCallback?.Invoke();
            });
        }
        #endregion

        #region iOS
        /// <summary>
        /// Log in with iOS device in PlayFab
        /// </summary>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void iOS(Action resultCallback, Action errorCallback = null)
        {

        }

        /// <summary>
        /// Log in with iOS device in PlayFab
        /// </summary>
        /// <param name="createAccount">Create account if doesn't exists</param>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void iOS(bool createAccount, Action resultCallback, Action errorCallback = null)
        {
        }
        #endregion

        #region Game Center
        /// <summary>
        /// Log in with GameCenter account
        /// </summary>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void GameCenter(Action resultCallback, Action errorCallback = null)
        {
        }

        /// <summary>
        /// Log in with GameCenter account
        /// </summary>
        /// <param name="createAccount">Create account if doesn't exists</param>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void GameCenter(bool createAccount, Action resultCallback, Action errorCallback = null)
        {
        }
        #endregion

        #region Android
        /// <summary>
        /// Log in with Android device
        /// </summary>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void Android(Action resultCallback, Action errorCallback = null)
        {
            // Sends the same device identifier as the anonymous login, but as an Android device ID
            // instead of a custom ID. The server therefore looks it up under a different kind of
            // credential than Anonymous does. CreateAccount is fixed to true, so an unknown device
            // gets a new account.
            LoginWithAndroidDeviceIDRequest request = new LoginWithAndroidDeviceIDRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
                CreateAccount = true
            };

            // Uses the same callback order as the other logins. The id is recorded first, then
            // resultCallback, which must be non-null, runs. On failure the error is logged and
            // errorCallback runs if one was given.
            PlayFabClientAPI.LoginWithAndroidDeviceID(request, (result) =>
            {
                OnSuccess(result);
                resultCallback();
            }, (error) =>
            {
                OnFailure(error);
                errorCallback?.Invoke();
            });
        }

        /// <summary>
        /// Log in with Android device
        /// </summary>
        /// <param name="createAccount">Create account if doesn't exists</param>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void Android(bool createAccount, Action resultCallback, Action errorCallback = null)
        {
            // This overload lets the caller pass CreateAccount. With false, a device that has no
            // account yet is not registered, and the request ends in the error branch instead of
            // the success branch.
            LoginWithAndroidDeviceIDRequest request = new LoginWithAndroidDeviceIDRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
                CreateAccount = createAccount
            };

            // Apart from the CreateAccount value, the behaviour matches the parameterless Android
            // overload, including the shared OnSuccess and OnFailure handlers.
            PlayFabClientAPI.LoginWithAndroidDeviceID(request, (result) =>
            {
                OnSuccess(result);
                resultCallback();
            }, (error) =>
            {
                OnFailure(error);
                errorCallback?.Invoke();
            });
        }
        #endregion

        #region Google Account
        /// <summary>
        /// Log in with Google Account
        /// </summary>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void GoogleAccount(Action resultCallback, Action errorCallback = null)
        {
        }
 
        /// <summary>
        /// Log in with Google Account
        /// </summary>
        /// <param name="createAccount">Create account if doesn't exists</param>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void GoogleAccount(bool createAccount, Action resultCallback, Action errorCallback = null)
        {
        }
        #endregion

        #region Email
        /// <summary>
        /// Log in through PlayFab with email
        /// </summary>
        /// <param name="email"></param>
        /// <param name="password"></param>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void Email(string email, string password, Action resultCallback, Action errorCallback = null)
        {
            // Email and password are passed on exactly as given, with no local validation. No
            // CreateAccount flag is set here, so this path signs into an existing account and does
            // not register a new one. Wrong credentials arrive in the error branch.
            LoginWithEmailAddressRequest request = new LoginWithEmailAddressRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                Email = email,
                Password = password
            };

            // On success the PlayFab id is stored before the caller is notified, the same as in
            // the device logins.
            PlayFabClientAPI.LoginWithEmailAddress(request, (result) =>
            {
                OnSuccess(result);
                resultCallback();
            }, (error) =>
            {
                OnFailure(error);
                errorCallback?.Invoke();
            });
        }
        #endregion

        #region Playfab
        /// <summary>
        /// Log in with PlayFab account
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void PlayFab(string username, string password, Action resultCallback, Action errorCallback = null)
        {
            // Username and password go to the server unchanged. The credentials must already exist
            // on the account, for example ones added through User.Client.AddPassword while another
            // login session was active.
            LoginWithPlayFabRequest request = new LoginWithPlayFabRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                Username = username,
                Password = password
            };

            // Shares OnSuccess and OnFailure with every other login method, so playFabID reflects
            // whichever login succeeded most recently.
            PlayFabClientAPI.LoginWithPlayFab(request, (result) =>
            {
                OnSuccess(result);
                resultCallback();
            }, (error) =>
            {
                OnFailure(error);
                errorCallback?.Invoke();
            });
        }
        #endregion

        /// <summary>
        /// Returns true if user is logged
        /// </summary>
        public static bool isLogged => PlayFabClientAPI.IsClientLoggedIn();
        /// <summary>
        /// Returns players PlayFabID
        /// </summary>
        public static string playFabID { get; private set; }

        #region Private
        /// <summary>
        /// Success handler shared by all login methods. It logs the result and stores the PlayFab
        /// id that the server returned.
        /// </summary>
        private static void OnSuccess(LoginResult result)
        {
            Debug.Log("Login: " + result);
            // This is the only place the property is written. It is never cleared here, so a later
            // login that fails leaves the earlier value in place.
            playFabID = result.PlayFabId;
        }

        /// <summary>
        /// Failure handler shared by the login methods and by LinkAndroidAccount, so errors from
        /// linking are also logged with the login error prefix.
        /// </summary>
        private static void OnFailure(PlayFabError error)
        {
            Debug.LogError("Login Error: " + error.GenerateErrorReport());
        }
        #endregion

        #region Link Account
        /// <summary>
        /// Link player PlayFab account with Google Account
        /// </summary>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void LinkGoogleAccount(Action resultCallback, Action errorCallback = null)
        {
        }

        /// <summary>
        /// Link player PlayFab account with GameCenter Account (iOS)
        /// </summary>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void LinkGameCenterAccount(Action resultCallback, Action errorCallback = null)
        {
        }

        /// <summary>
        /// Link player PlayFab account with iOS device
        /// </summary>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void LinkiOSAccount(Action resultCallback, Action errorCallback = null)
        {
        }

        /// <summary>
        /// Link player PlayFab account with Android device
        /// </summary>
        /// <param name="resultCallback"></param>
        /// <param name="errorCallback"></param>
        public static void LinkAndroidAccount(Action resultCallback, Action errorCallback = null)
        {
            // Adds this device's identifier as an Android device credential on the account of the
            // current session. The request carries no TitleId and no account id, so a login must
            // already have succeeded for the call to have an account to link to.
            LinkAndroidDeviceIDRequest request = new LinkAndroidDeviceIDRequest() { AndroidDeviceId = SystemInfo.deviceUniqueIdentifier };
            // The call is asynchronous. resultCallback is called without a null check, so it must
            // be supplied.
            PlayFabClientAPI.LinkAndroidDeviceID(request, (result) =>
            {
                Debug.Log("Link iOS Succes");
                resultCallback();
            }, (error) =>
            {
                // Link errors go through the login failure handler. This logs them but does not
                // change playFabID.
                OnFailure(error);
                errorCallback?.Invoke();
            });
        }
        #endregion
    }
    #endregion

    #region Player Statistics
    /// <summary>
    /// Player statistics reads and writes for the signed-in player, with each call covering one
    /// request.
    /// </summary>
    public static class Statistics
    {
        /// <summary>
        /// Holds the client-side statistic calls. There are no fields, so calls share no state.
        /// </summary>
        public static class Client
        {
            /// <summary>
            /// Builds a list from the array of names and forwards the server's StatisticValue list
            /// to resultCallback.
            /// </summary>
            public static void GetStatistics(string[] statisticsNames, Action<List<StatisticValue>> resultCallback, Action errorCallback = null)
            {
                GetPlayerStatisticsRequest request = new GetPlayerStatisticsRequest();
                // The List constructor throws ArgumentNullException when statisticsNames is null,
                // before any request is sent.
                request.StatisticNames = new List<string>(statisticsNames);

                // On success the list of statistics goes to resultCallback, which must not be
                // null. On failure only errorCallback runs, and only if it was given.
                PlayFabClientAPI.GetPlayerStatistics(request, (result) =>
                {
                    Debug.Log("Complete");
                    resultCallback(result.Statistics);
                }, (error) =>
                {
                    Debug.Log(error.GenerateErrorReport());
                    // Failures run the optional error callback after the error report has been
                    // logged.
                    errorCallback?.Invoke();
                });
            }

            /// <summary>
            /// Sends a single statistic update and notifies no one of the outcome; success and
            /// failure show up only in the log. The uint version selects which version of the
            /// statistic the value is written to.
            /// </summary>
            public static void UpdateStatistic(string statistic, uint version, int value)
            {
                UpdatePlayerStatisticsRequest request = new UpdatePlayerStatisticsRequest();
                // The request holds a one-element list, so each call updates exactly one
                // statistic. Updating several statistics means several requests.
                request.Statistics = new List<StatisticUpdate>{
                    new StatisticUpdate { StatisticName = statistic, Version =version, Value = value }

                };

                // Fire and forget: the method returns before the server answers, and callers
                // cannot find out from here whether the write was accepted.
                PlayFabClientAPI.UpdatePlayerStatistics(request, (result) =>
                {
                    Debug.Log("Player statistic(" + statistic + ") updated");
                }, (error) =>
                {
                    Debug.Log(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Same single-statistic update as the overload above, with a callback that runs only
            /// on success.
            /// </summary>
            public static void UpdateStatistic(string statistic, uint version, int value, Action correctCallback)
            {
                UpdatePlayerStatisticsRequest request = new UpdatePlayerStatisticsRequest();
                request.Statistics = new List<StatisticUpdate>{
                    new StatisticUpdate { StatisticName = statistic, Version =version, Value = value }

                };

                PlayFabClientAPI.UpdatePlayerStatistics(request, (result) =>
                {
                    // correctCallback is null-tolerant and runs before the log line. On failure it
                    // is never called, so a caller waiting on it gets no signal at all.
                    correctCallback?.Invoke();
                    Debug.Log("Player statistic(" + statistic + ") updated");
                }, (error) =>
                {
                    Debug.Log(error.GenerateErrorReport());
                });
            }
        }

    }
    #endregion

    #region PlayerAccountManagement 
    /// <summary>
    /// Account, display name, contact email, friends and account-info calls for the signed-in
    /// player.
    /// </summary>
    public static class User
    {
        /// <summary>
        /// A non-static nested class that holds only static methods and no fields, so creating an
        /// instance gives access to nothing extra.
        /// </summary>
        public class Client
        {
            /// <summary>
            /// Updates user Display Name (where user is shown in multiplayer)
            /// </summary>
            /// <param name="newUserName"></param>
            /// <param name="resultCallback"></param>
            /// <param name="errorCallback"></param>
            public static void UpdateDisplayName(string newUserName, Action resultCallback, Action errorCallback = null)
            {
                // Sets the title-level display name for the current session's player. The string
                // is sent as given, with no local length or content checks.
                UpdateUserTitleDisplayNameRequest request = new UpdateUserTitleDisplayNameRequest()
                {
                    DisplayName = newUserName
                };

                // The logged name is the one in the server's response, so it shows what the server
                // stored rather than what was requested.
                PlayFabClientAPI.UpdateUserTitleDisplayName(request, (result) =>
                {
                    Debug.Log("The player's display name is now: " + result.DisplayName);
                    // resultCallback is invoked unguarded and must be supplied. errorCallback
                    // below is optional.
                    resultCallback();
                },
                (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                    errorCallback?.Invoke();
                });
            }

            /// <summary>
            /// Add password and username to account
            /// </summary>
            /// <param name="newUsername"></param>
            /// <param name="password"></param>
            /// <param name="email"></param>
            public static void AddPassword(string newUsername, string password, string email)
            {
                // Adds username, password and email credentials to the account of the current
                // session. No callback is offered, so success or failure is visible only in the
                // log.
                AddUsernamePasswordRequest request = new AddUsernamePasswordRequest()
                {
                    Username = newUsername,
                    Password = password,
                    Email = email
                };

                // The logged username is taken from the server's result.
                PlayFabClientAPI.AddUsernamePassword(request, (result) =>
                {
                    Debug.Log("The player's password added. User: " + result.Username);
                },
                (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Add email to account along with a verification request (Email variable set to null)
            /// </summary>
            /// <param name="email"></param>
            public static void AddOrUpdateEmail(string email)
            {
                // Sends the address as the player's contact email. There is no callback, so the
                // caller cannot tell when the update has been applied.
                AddOrUpdateContactEmailRequest request = new AddOrUpdateContactEmailRequest
                {
                    EmailAddress = email

                };

                // Success and failure are only logged.
                PlayFabClientAPI.AddOrUpdateContactEmail(request, (result) =>
                {
                    Debug.Log("The player's email updated.");
                },
                (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Removes email associated with account (Email variable set to null)
            /// </summary>
            public static void RemoveEmail()
            {
                // The request carries no fields, so it acts on the contact email of the current
                // session's player.
                PlayFabClientAPI.RemoveContactEmail(new RemoveContactEmailRequest(), (result) =>
                {
                    Debug.Log("Email removed.");
                },
                (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Add another PlayFab user as a friend using unique PlayFab player identifier, Email, or Username
            /// </summary>
            /// <param name="friendPlayFabId">Unique PlayFab Identifier</param>
            /// <param name="email">User Email</param>
            /// <param name="username">PlayFab Username</param>
            public static void AddFriend(string friendPlayFabId, string email, string username)
            {
                // Passes all three identifiers at once. Callers are expected to fill one and leave
                // the others null. The single-identifier overloads below do exactly that.
                AddFriendRequest request = new AddFriendRequest()
                {
                    FriendPlayFabId = friendPlayFabId,
                    FriendEmail = email,
                    FriendUsername = username

                };

                // Created is the boolean from the server's result, logged as-is. No callback is
                // offered here or in the other AddFriend variants.
                PlayFabClientAPI.AddFriend(request, (result) =>
                {
                    Debug.Log("Friend added: " + result.Created);
                },
                (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Add another PlayFab user as a friend using unique PlayFab player identifier
            /// </summary>
            /// <param name="playFabID">Unique PlayFab Identifier</param>
            public static void AddFriendByPlayFabID(string playFabID)
            {
                // Only FriendPlayFabId is set. The email and username fields stay null.
                AddFriendRequest request = new AddFriendRequest
                {
                    FriendPlayFabId = playFabID
                };

                // Outcome is logged only, the same as the other friend-adding overloads.
                PlayFabClientAPI.AddFriend(request, (result) =>
                {
                    Debug.Log("Friend added: " + result.Created);
                },
                (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Add another PlayFab user as a friend using email
            /// </summary>
            /// <param name="email">User Email</param>
            public static void AddFriendByEmail(string email)
            {
                // Only FriendEmail is set, so the friend is looked up by email address.
                AddFriendRequest request = new AddFriendRequest
                {
                    FriendEmail = email
                };

                // Outcome is logged only.
                PlayFabClientAPI.AddFriend(request, (result) =>
                {
                    Debug.Log("Friend added: " + result.Created);
                },
                (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Add another PlayFab user as a friend using username
            /// </summary>
            /// <param name="username">PlayFab Username</param>
            public static void AddFriendByUsername(string username)
            {
                // Only FriendUsername is set, so the friend is looked up by PlayFab username.
                AddFriendRequest request = new AddFriendRequest
                {
                    FriendUsername = username
                };

                // Outcome is logged only.
                PlayFabClientAPI.AddFriend(request, (result) =>
                {
                    Debug.Log("Friend added: " + result.Created);
                },
                (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Delete existing friend
            /// </summary>
            /// <param name="friendPlayFabId">Unique PlayFab Identifier</param>
            public static void RemoveFriend(string friendPlayFabId)
            {
                // Removes the friend relationship by PlayFab id. This is the only identifier this
                // method accepts.
                RemoveFriendRequest request = new RemoveFriendRequest
                {
                    FriendPlayFabId = friendPlayFabId
                };

                // There is no callback, so callers that refresh a friends list afterwards cannot
                // wait on this call.
                PlayFabClientAPI.RemoveFriend(request, (result) =>
                {
                    Debug.Log("Friend removed.");
                },
                (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Retrieves a list of all of the user's friends, including information displayed about them on both client and server. The player's friend list is returned as a list of Api Dictionaries.
            /// </summary>
            /// <param name="includeSteamFriends"></param>
            /// <param name="includeFacebookFriends"></param>
            /// <param name="resultCallback"></param>
            public static void GetFriends(bool includeSteamFriends, bool includeFacebookFriends, Action<List<FriendInfo>> resultCallback)
            {
                // The two flags decide whether Steam and Facebook friends are merged into the
                // returned list, alongside PlayFab friends.
                GetFriendsListRequest request = new GetFriendsListRequest
                {
                    IncludeSteamFriends = includeSteamFriends,
                    IncludeFacebookFriends = includeFacebookFriends
                };

                // On success result.Friends goes straight to resultCallback. There is no error
                // callback, so on failure the caller's callback is never invoked.
                PlayFabClientAPI.GetFriendsList(request, (result) =>
                {
                    Debug.Log("Friends gotten");
                    resultCallback(result.Friends);
                },
                (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Set a list of tags on a friend that all belong to your title and the logged in user
            /// </summary>
            /// <param name="friendPlayFabId">Unique PlayFab Identifier</param>
            /// <param name="newTags"></param>
            public static void SetFriendTags(string friendPlayFabId, List<string> newTags)
            {
                // newTags is assigned to the request as-is for the friend with the given PlayFab
                // id.
                SetFriendTagsRequest request = new SetFriendTagsRequest
                {
                    FriendPlayFabId = friendPlayFabId,
                    Tags = newTags
                };

                // Outcome is logged only. No callback is offered.
                PlayFabClientAPI.SetFriendTags(request, (result) =>
                {
                    Debug.Log("Friend tagged");
                },
                (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Retrieves a wide range of information about the user, including both account information (small subset) and relevant player data (large subset)
            /// </summary>
            /// <param name="playFabID"></param>
            /// <param name="resultCallback"></param>
            public static void GetProfile(string playFabID, Action<PlayerProfileModel> resultCallback)
            {
                // Only display name, last login and locations are requested in the profile
                // constraints. Other profile fields in the returned model are therefore not
                // filled, and asking for more means adding flags here.
                GetPlayerProfileRequest request = new GetPlayerProfileRequest()
                {
                    PlayFabId = playFabID,
                    ProfileConstraints = new PlayerProfileViewConstraints()
                    {
                        ShowDisplayName = true,
                        ShowLastLogin = true,
                        ShowLocations = true
                    }
                };

                // The success branch reads PlayerProfile.DisplayName for the log line before it
                // hands the profile to resultCallback. There is no error callback.
                PlayFabClientAPI.GetPlayerProfile(request, (result) =>
                {
                    Debug.Log("The player's DisplayName profile data is: " + result.PlayerProfile.DisplayName);
                    resultCallback(result.PlayerProfile);
                }, (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Retrieves information about the user's account, such as title or Google account information
            /// </summary>
            /// <param name="playFabID"></param>
            /// <param name="email"></param>
            /// <param name="username"></param>
            /// <param name="resultCallback"></param>
            public static void GetAccountInfo(string playFabID, string email, string username, Action<UserAccountInfo> resultCallback)
            {
                // Sends all three lookup values together. Callers fill the one they want and pass
                // null for the rest. The single-field overloads below build that same request for
                // them.
                GetAccountInfoRequest request = new GetAccountInfoRequest()
                {
                    PlayFabId = playFabID,
                    Email = email,
                    Username = username
                };

                // Only AccountInfo is forwarded. On failure nothing reaches the caller.
                PlayFabClientAPI.GetAccountInfo(request, (result) =>
                {
                    Debug.Log("Info retrived.");
                    resultCallback(result.AccountInfo);
                }, (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Retrieves information about the user's account, such as title or Google account information
            /// </summary>
            /// <param name="playFabID"></param>
            /// <param name="resultCallback"></param>
            public static void GetAccountInfoByPlayFabID(string playFabID, Action<UserAccountInfo> resultCallback)
            {
                // Looks the account up by PlayFab id alone.
                GetAccountInfoRequest request = new GetAccountInfoRequest()
                {
                    PlayFabId = playFabID
                };

                // Forwards AccountInfo on success. On failure only the error is logged.
                PlayFabClientAPI.GetAccountInfo(request, (result) =>
                {
                    Debug.Log("Info retrived.");
                    resultCallback(result.AccountInfo);
                }, (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Retrieves information about the user's account, such as title or Google account information
            /// </summary>
            /// <param name="email"></param>
            /// <param name="resultCallback"></param>
            public static void GetAccountInfoByEmail(string email, Action<UserAccountInfo> resultCallback)
            {
                // Looks the account up by email alone.
                GetAccountInfoRequest request = new GetAccountInfoRequest()
                {
                    Email = email
                };

                // Forwards AccountInfo on success. On failure only the error is logged.
                PlayFabClientAPI.GetAccountInfo(request, (result) =>
                {
                    Debug.Log("Info retrived.");
                    resultCallback(result.AccountInfo);
                }, (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// Retrieves information about the user's account, such as title or Google account information
            /// </summary>
            /// <param name="username"></param>
            /// <param name="resultCallback"></param>
            public static void GetAccountInfoByUsername(string username, Action<UserAccountInfo> resultCallback)
            {
                // Looks the account up by username alone.
                GetAccountInfoRequest request = new GetAccountInfoRequest()
                {
                    Username = username
                };

                // Forwards AccountInfo on success. On failure only the error is logged.
                PlayFabClientAPI.GetAccountInfo(request, (result) =>
                {
                    Debug.Log("Info retrived.");
                    resultCallback(result.AccountInfo);
                }, (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                });
            }

            /// <summary>
            /// With an empty request no other player is named, so this returns the account of the
            /// current session. Unlike the other account-info methods, it also reports failures
            /// through an optional error callback.
            /// </summary>
            public static void GetAccountInfo(Action<UserAccountInfo> resultCallback, Action errorCallback = null)
            {
                // resultCallback must be non-null. errorCallback runs after the error has been
                // logged, if it was given.
                PlayFabClientAPI.GetAccountInfo(new GetAccountInfoRequest(), (result) =>
                {
                    Debug.Log("Info retrived.");
                    resultCallback(result.AccountInfo);
                }, (error) =>
                {
                    Debug.LogError(error.GenerateErrorReport());
                    errorCallback?.Invoke();
                });
            }
        }
    }
    #endregion

    #region PlayFab Data
    /// <summary>
    /// Player data and title data reads and writes. The generic methods store and load JSON under a
    /// key derived from the type's name.
    /// </summary>
    public static class Data
    {
        /// <summary>
        /// Client-side data calls. There are no fields, so calls share no state.
        /// </summary>
        public static class Client
        {
            /// <summary>
            /// Sets object from a custom data class
            /// </summary>
            /// <param name="data"></param>
            public static void SetUserData(object data)
            {
                // Converts any object to a string and generates a ID using the object name
                var request = new UpdateUserDataRequest
                {
                    Data = new Dictionary<string, string>
                {
                    {data.ToString(), JsonUtility.ToJson(data)}
                }
                };

                // A null data argument throws on data.ToString() before any request is sent. For a
                // class that keeps the default ToString, the key is the type's full name. For
                // example, PlayerSave in namespace Game with field level = 3 is stored under
                // "Game.PlayerSave" as {"level":3}. GetUserData<PlayerSave> looks up that same
                // key. If the type overrides ToString, the two sides no longer agree.
                PlayFabClientAPI.UpdateUserData(request, OnSuccess, OnError);

                // A local function, so it can be passed to UpdateUserData above its declaration.
                // It only logs; there is no callback.
                void OnSuccess(UpdateUserDataResult result)
                {
                    Debug.Log("Successfully updated user data");
                }

                // Errors are logged and not reported to the caller.
                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }

            /// <summary>
            /// Sets a dictionary of objects
            /// </summary>
            /// <param name="data"></param>
            public static void SetUserData(Dictionary<string, string> data)
            {
                // Writes the caller's keys and string values as they are, with no JSON conversion.
                // These keys match GetUserData<T> only if the caller names them after a type's
                // full name.
                UpdateUserDataRequest request = new UpdateUserDataRequest
                {
                    Data = data
                };

                // Uses the same log-only handlers as the object overload. The caller gets no
                // completion signal.
                PlayFabClientAPI.UpdateUserData(request, OnSuccess, OnError);

                void OnSuccess(UpdateUserDataResult result)
                {
                    Debug.Log("Successfully updated user data");
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }

            /// <summary>
            /// Gets object from a custom data class
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="resultCallback"></param>
            /// <param name="errorCallback"></param>
            public static void GetUserData<T>(Action<T> resultCallback, Action errorCallback = null)
            {
                // Derives the key the same way that SetUserData(object) does for types with the
                // default ToString. Generic types give names such as
                // "System.Collections.Generic.List`1[System.Int32]", so the stored key must match
                // that exactly.
                string key = typeof(T).ToString();
                var request = new GetUserDataRequest();

                // The request has no Keys filter. All of the player's data comes back, and the one
                // entry needed is picked locally in OnSuccess.
                PlayFabClientAPI.GetUserData(request, OnSuccess, OnError);

                void OnSuccess(GetUserDataResult result)
                {
                    // A missing data dictionary and a missing key are treated the same way. The
                    // callback receives default(T), which is null for classes and a zeroed value
                    // for structs, so callers cannot tell "never saved" from a stored default.
                    if (result.Data == null || !result.Data.ContainsKey(key))
                    {
                        Debug.Log($"No {key} key");
                        resultCallback(default);
                    }
                    else
                    {
                        Debug.Log("Data Loaded");
                        // Each user data record wraps its string in Value. That JSON is parsed
                        // back into a new T by Unity's JsonUtility.
                        resultCallback(JsonUtility.FromJson<T>(result.Data[key].Value));
                    }
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    // Failures run errorCallback if one was given. The success callback is not
                    // called in that case.
                    errorCallback?.Invoke();
                }
            }

            /// <summary>
            /// Gets all user data
            /// </summary>
            /// <param name="resultCallback"></param>
            /// <param name="errorCallback"></param>
            public static void GetUserData(Action<Dictionary<string, UserDataRecord>> resultCallback, Action errorCallback = null)
            {
                // An empty request returns every data entry of the current session's player.
                var request = new GetUserDataRequest();

                // The handlers are local functions that capture the caller's callbacks.
                PlayFabClientAPI.GetUserData(request, OnSuccess, OnError);

                void OnSuccess(GetUserDataResult result)
                {
                    Debug.Log("Completed!");
                    // When the server sends no data dictionary, neither callback runs, so callers
                    // waiting for a result get nothing.
                    if (result.Data != null)
                    {
                        resultCallback(result.Data);
                    }
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    errorCallback?.Invoke();
                }
            }

            /// <summary>
            /// Gets all user data with specified keys
            /// </summary>
            /// <param name="keys"> Keys to retrieve</param>
            /// <param name="resultCallback"></param>
            public static void GetUserData(List<string> keys, Action<Dictionary<string, UserDataRecord>> resultCallback)
            {
                // Keys limits the response to the named entries. Keys that do not exist are simply
                // absent from the returned dictionary.
                GetUserDataRequest request = new GetUserDataRequest
                {
                    Keys = keys
                };

                // This overload takes no error callback, so failures are only logged.
                PlayFabClientAPI.GetUserData(request, OnSuccess, OnError);

                void OnSuccess(GetUserDataResult result)
                {
                    Debug.Log("Completed!");
                    // A null dictionary skips resultCallback entirely, the same as in the overload
                    // above.
                    if (result.Data != null)
                    {
                        resultCallback(result.Data);
                    }
                }

                // Errors are logged and not reported to the caller.
                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }

            /// <summary>
            /// Gets all user data with specified keys
            /// </summary>
            /// <param name="keys"> Keys to retrieve</param>
            /// <param name="resultCallback"></param>
            public static void GetUserData(string playFabID, List<string> keys, Action<Dictionary<string, UserDataRecord>> resultCallback)
            {
                // PlayFabId makes the read target that player's data instead of the current
                // session's player. Keys filters the entries the same way as in the previous
                // overload.
                GetUserDataRequest request = new GetUserDataRequest
                {
                    Keys = keys,
                    PlayFabId = playFabID
                };

                // Callbacks behave like the previous overload: a null Data means no callback, and
                // errors are only logged.
                PlayFabClientAPI.GetUserData(request, OnSuccess, OnError);

                void OnSuccess(GetUserDataResult result)
                {
                    Debug.Log("Completed!");
                    if (result.Data != null)
                    {
                        resultCallback(result.Data);
                    }
                }

                // Errors are logged and not reported to the caller.
                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }

            /// <summary>
            /// Gets title data object from a custom data class
            /// </summary>
            /// <param name="resultCallback"></param>
            /// <param name="errorCallback"></param>
            public static void GetTitleData<T>(Action<T> resultCallback, Action errorCallback = null)
            {
                // Uses the same type-name key rule as GetUserData<T>. Title data is shared by the
                // whole title rather than stored per player.
                string key = typeof(T).ToString();
                var request = new GetTitleDataRequest();

                // No Keys filter is set, so all title data is fetched and the type's key is picked
                // locally.
                PlayFabClientAPI.GetTitleData(request, OnSuccess, OnError);

                void OnSuccess(GetTitleDataResult result)
                {
                    // Title data values are plain strings, not records. A missing dictionary or
                    // key yields default(T), the same as for user data.
                    if (result.Data == null || !result.Data.ContainsKey(key))
                    {
                        Debug.Log($"No {key} key");
                        resultCallback(default);
                    }
                    else
                    {
                        Debug.Log("TitleData Loaded");
                        // The value is used directly as JSON, without the .Value step that user
                        // data records need.
                        resultCallback(JsonUtility.FromJson<T>(result.Data[key]));
                    }
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error titleData: {error.GenerateErrorReport()}");
                    // Failures run errorCallback if one was given.
                    errorCallback?.Invoke();
                }
            }


            /// <summary>
            /// Obtain a list of all custom Title Data. Although this API can return a large amount of result data, the amount returned depends on the size of the values 
            /// that have been set in the Development Portal. Also, there may be führe delays between when a setting has ben set and when it is available via this API.
            /// </summary>
            /// <param name="resultCallback"></param>
            /// <param name="errorCallback"></param>
            public static void GetTitlesData(Action<Dictionary<string, string>> resultCallback, Action errorCallback = null)
            {
                // A null Keys asks for every title data entry rather than a subset.
                GetTitleDataRequest request = new GetTitleDataRequest
                {
                    Keys = null
                };

                // Both handlers are local functions. The error callback can be reached from two
                // places in them.
                PlayFabClientAPI.GetTitleData(request, OnSuccess, OnError);

                void OnSuccess(GetTitleDataResult result)
                {
                    // An empty or missing result goes to errorCallback and not to resultCallback.
                    // Callers therefore get the same signal for "no title data" as for a failed
                    // request.
                    if (result.Data == null || result.Data.Count == 0)
                    {
                        Debug.Log("No keys");
                        errorCallback?.Invoke();
                    }
                    else
                    {
                        Debug.Log("TitlesData Loaded");
                        // resultCallback receives the whole key-to-string dictionary and must be
                        // non-null.
                        resultCallback(result.Data);
                    }
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error titleData: {error.GenerateErrorReport()}");
                    // Request failures also run the optional error callback after logging.
                    errorCallback?.Invoke();
                }
            }
        }
    }
    #endregion

    #region PlayFab Publish Data
    /// <summary>
    /// Reads publisher-level data, which is shared across the titles of one publisher.
    /// </summary>
    public static class PublishData
    {
        /// <summary>
        /// Client-side publisher data calls. There are no fields, so calls share no state.
        /// </summary>
        public static class Client
        {
            /// <summary>
            /// Gets publish data,
            /// </summary>
            /// <param name="keys"></param>
            /// <param name="resultCallback"></param>
            public static void GetPublishData(string[] keys, Action<Dictionary<string, string>> resultCallback)
            {
                // The keys array is copied into a list, and a null array throws before any request
                // is sent.
                GetPublisherDataRequest request = new GetPublisherDataRequest
                {
                    Keys = new List<string>(keys)
                };

                // There is no error callback, so failures reach the caller only as a callback that
                // never runs.
                PlayFabClientAPI.GetPublisherData(request, OnSuccess, OnError);

                void OnSuccess(GetPublisherDataResult result)
                {
                    Debug.Log("Gotten Publish Data");
                    // result.Data is forwarded without a null check, unlike the GetUserData
                    // overloads. The callback must therefore cope with a null dictionary.
                    resultCallback(result.Data);
                }

                void OnError(PlayFabError error)
                {
                    // Errors are logged and not reported to the caller.
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }

            /// <summary>
            /// Gets publish data,
            /// </summary>
            /// <param name="keys"></param>
            /// <param name="resultCallback"></param>
            public static void GetUserPublisherData(string playFabID, string[] keys, Action<Dictionary<string, UserDataRecord>> resultCallback)
            {
                // Reuses GetUserDataRequest to read the publisher data stored for the given
                // player. A null keys array throws when the list is built.
                GetUserDataRequest request = new GetUserDataRequest
                {   
                    Keys = new List<string>(keys),
                    PlayFabId = playFabID
                };

                // Success forwards the record dictionary without a null check. Failures are only
                // logged.
                PlayFabClientAPI.GetUserPublisherData(request, OnSuccess, OnError);

                void OnSuccess(GetUserDataResult result)
                {
                    Debug.Log("Gotten Publish Data");
                    // Records are passed to the caller as they arrive; each value sits in the
                    // record's Value field.
                    resultCallback(result.Data);
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }
        }
    }
    #endregion

    #region Leaderboard
    /// <summary>
    /// Leaderboard queries built on player statistics, where the statistic name selects the board.
    /// </summary>
    public static class Leaderboard
    {
        /// <summary>
        /// Client-side leaderboard calls. There are no fields, so calls share no state.
        /// </summary>
        public static class Client
        {
            /// <summary>
            /// Get Leaderboard
            /// </summary>
            /// <param name="name"></param>
            /// <param name="maxResults"></param>
            /// <param name="resultCallback"></param>
            /// <param name="errorCallback"></param>
            public static void GetLeaderboard(string name, int maxResults, Action<List<PlayerLeaderboardEntry>> resultCallback, Action errorCallback = null)
            {
                // Only a count and the statistic name are sent. No start position or version is
                // given here; the overload below sets both.
                GetLeaderboardRequest request = new GetLeaderboardRequest
                {
                    MaxResultsCount = maxResults,
                    StatisticName = name
                };

                // The entries arrive as a list of PlayerLeaderboardEntry.
                PlayFabClientAPI.GetLeaderboard(request, OnSucess, OnError);

                void OnSucess(GetLeaderboardResult result)
                {
                    Debug.Log($"Leaderboard({name}) gotten");
                    resultCallback(result.Leaderboard);
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    // This overload reports failures through the optional error callback after
                    // logging.
                    errorCallback?.Invoke();
                }
            }

            /// <summary>
            /// Get Leaderboard
            /// </summary>
            /// <param name="name"></param>
            /// <param name="maxResults"></param>
            /// <param name="resultCallback"></param>
            public static void GetLeaderboard(string name, int version, int startPosition, int maxResults, Action<List<PlayerLeaderboardEntry>> resultCallback)
            {
                // Pages through a board. For example, startPosition 20 with maxResults 10 asks for
                // at most ten entries beginning at position 20. Version picks an older version of
                // the statistic.
                GetLeaderboardRequest request = new GetLeaderboardRequest
                {
                    MaxResultsCount = maxResults,
                    StatisticName = name,
                    Version = version,
                    StartPosition = startPosition
                };

                // There is no error callback, so on failure resultCallback simply never runs.
                PlayFabClientAPI.GetLeaderboard(request, OnSucess, OnError);

                void OnSucess(GetLeaderboardResult result)
                {
                    Debug.Log($"Leaderboard({name}) gotten");
                    resultCallback(result.Leaderboard);
                }

                void OnError(PlayFabError error)
                {
                    // Errors are logged and not reported to the caller.
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }

            /// <summary>
            /// Get Leaderboard around player
            /// </summary>
            /// <param name="name"></param>
            /// <param name="maxResults"></param>
            /// <param name="resultCallback"></param>
            /// <param name="errorCallback"></param>
            public static void GetLeaderboardAroundPlayer(string name, int maxResults, Action<List<PlayerLeaderboardEntry>> resultCallback, Action errorCallback = null)
            {
                // Asks for the entries around a player rather than from the top of the board. No
                // PlayFabId is set here; the overloads below set one.
                GetLeaderboardAroundPlayerRequest request = new GetLeaderboardAroundPlayerRequest()
                {
                    MaxResultsCount = maxResults,
                    StatisticName = name
                };

                // Success forwards result.Leaderboard. Errors also run the optional error
                // callback.
                PlayFabClientAPI.GetLeaderboardAroundPlayer(request, OnSucess, OnError);

                void OnSucess(GetLeaderboardAroundPlayerResult result)
                {
                    Debug.Log($"LeaderboardAroundPlayer({name}) gotten");
                    resultCallback(result.Leaderboard);
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    // The optional callback runs after logging.
                    errorCallback?.Invoke();
                }
            }

            /// <summary>
            /// Get Leaderboard around player
            /// </summary>
            /// <param name="playFabID"></param>
            /// <param name="name"></param>
            /// <param name="maxResults"></param>
            /// <param name="resultCallback"></param>
            public static void GetLeaderboardAroundPlayer(string playFabID, string name, int maxResults, Action<List<PlayerLeaderboardEntry>> resultCallback)
            {
                // PlayFabId sets which player the returned window is centred on.
                GetLeaderboardAroundPlayerRequest request = new GetLeaderboardAroundPlayerRequest()
                {
                    PlayFabId = playFabID,
                    MaxResultsCount = maxResults,
                    StatisticName = name
                };

                // No error callback is offered, so failures are only logged.
                PlayFabClientAPI.GetLeaderboardAroundPlayer(request, OnSucess, OnError);

                void OnSucess(GetLeaderboardAroundPlayerResult result)
                {
                    Debug.Log($"LeaderboardAroundPlayer({name}) gotten");
                    resultCallback(result.Leaderboard);
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }

            /// <summary>
            /// Get Leaderboard around player
            /// </summary>
            /// <param name="playFabID"></param>
            /// <param name="name"></param>
            /// <param name="version"></param>
            /// <param name="maxResults"></param>
            /// <param name="resultCallback"></param>
            public static void GetLeaderboardAroundPlayer(string playFabID, string name, int version, int maxResults, Action<List<PlayerLeaderboardEntry>> resultCallback)
            {
                // Adds a statistic version to the player-centred query, so past versions of the
                // board can be read.
                GetLeaderboardAroundPlayerRequest request = new GetLeaderboardAroundPlayerRequest()
                {
                    PlayFabId = playFabID,
                    MaxResultsCount = maxResults,
                    StatisticName = name,
                    Version = version
                };

                // Failures are only logged, the same as in the previous overload.
                PlayFabClientAPI.GetLeaderboardAroundPlayer(request, OnSucess, OnError);

                void OnSucess(GetLeaderboardAroundPlayerResult result)
                {
                    Debug.Log($"LeaderboardAroundPlayer({name}) gotten");
                    resultCallback(result.Leaderboard);
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }

            /// <summary>
            /// Get Friends Leaderboard
            /// </summary>
            /// <param name="name"></param>
            /// <param name="maxResults"></param>
            /// <param name="resultCallback"></param>
            public static void GetFriendsLeaderboard(string name, int maxResults, Action<List<PlayerLeaderboardEntry>> resultCallback)
            {
                // Builds a leaderboard limited to the session player's friends for the named
                // statistic.
                GetFriendLeaderboardRequest request = new GetFriendLeaderboardRequest()
                {
                    MaxResultsCount = maxResults,
                    StatisticName = name
                };

                // The result type is GetLeaderboardResult, the same as the global board. Only its
                // list is forwarded.
                PlayFabClientAPI.GetFriendLeaderboard(request, OnSucess, OnError);

                void OnSucess(GetLeaderboardResult result)
                {
                    Debug.Log($"FriendLeaderboard({name}) gotten");
                    resultCallback(result.Leaderboard);
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }

            /// <summary>
            /// Get Friends Leaderboard
            /// </summary>
            /// <param name="name"></param>
            /// <param name="maxResults"></param>
            /// <param name="resultCallback"></param>
            public static void GetFriendsLeaderboard(string name, int version, int startPosition, int maxResults, Action<List<PlayerLeaderboardEntry>> resultCallback)
            {
                // The integer arguments are ordered name, version, startPosition, maxResults. The
                // overload below with the Facebook and Steam flags orders them name, maxResults,
                // version, startPosition. Because all of them are ints, swapping overloads
                // compiles without complaint but sends different values.
                GetFriendLeaderboardRequest request = new GetFriendLeaderboardRequest()
                {
                    MaxResultsCount = maxResults,
                    StatisticName = name,
                    Version = version,
                    StartPosition = startPosition
                };

                // Failures are only logged, and resultCallback is not called.
                PlayFabClientAPI.GetFriendLeaderboard(request, OnSucess, OnError);

                void OnSucess(GetLeaderboardResult result)
                {
                    Debug.Log($"FriendLeaderboard({name}) gotten");
                    resultCallback(result.Leaderboard);
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }

            /// <summary>
            /// Get Friends Leaderboard
            /// </summary>
            /// <param name="name"></param>
            /// <param name="maxResults"></param>
            /// <param name="includeFacebookFriends"></param>
            /// <param name="includeSteamFriends"></param>
            /// <param name="resultCallback"></param>
            public static void GetFriendsLeaderboard(string name, int maxResults, bool includeFacebookFriends, bool includeSteamFriends, Action<List<PlayerLeaderboardEntry>> resultCallback)
            {
                // The two flags add Facebook and Steam friends to the set of players the board is
                // built from.
                GetFriendLeaderboardRequest request = new GetFriendLeaderboardRequest()
                {
                    MaxResultsCount = maxResults,
                    StatisticName = name,
                    IncludeFacebookFriends = includeFacebookFriends,
                    IncludeSteamFriends = includeSteamFriends
                };

                // Success forwards the entries. Failures are only logged.
                PlayFabClientAPI.GetFriendLeaderboard(request, OnSucess, OnError);

                void OnSucess(GetLeaderboardResult result)
                {
                    Debug.Log($"FriendLeaderboard({name}) gotten");
                    resultCallback(result.Leaderboard);
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }

            /// <summary>
            /// Get Friends Leaderboard
            /// </summary>
            /// <param name="name"></param>
            /// <param name="maxResults"></param>
            /// <param name="version"></param>
            /// <param name="startPosition"></param>
            /// <param name="includeFacebookFriends"></param>
            /// <param name="includeSteamFriends"></param>
            /// <param name="resultCallback"></param>
            public static void GetFriendsLeaderboard(string name, int maxResults, int version, int startPosition, bool includeFacebookFriends, bool includeSteamFriends,
                Action<List<PlayerLeaderboardEntry>> resultCallback)
            {
                // Combines paging, versioning and the friend-source flags. The order of the
                // integer parameters differs from the four-argument paging overload above.
                GetFriendLeaderboardRequest request = new GetFriendLeaderboardRequest()
                {
                    MaxResultsCount = maxResults,
                    StatisticName = name,
                    IncludeFacebookFriends = includeFacebookFriends,
                    IncludeSteamFriends = includeSteamFriends,
                    StartPosition = startPosition,
                    Version = version
                };

                // Failures are only logged, the same as the other friend leaderboard overloads.
                PlayFabClientAPI.GetFriendLeaderboard(request, OnSucess, OnError);

                void OnSucess(GetLeaderboardResult result)
                {
                    Debug.Log($"FriendLeaderboard({name}) gotten");
                    resultCallback(result.Leaderboard);
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }
        }
    }
    #endregion

    #region Economy
    /// <summary>
    /// Economy calls grouped into purchases, items and virtual currency.
    /// </summary>
    public static class Economy
    {
        #region Purchase
        /// <summary>
        /// Purchase calls, including the three-step order flow and receipt validation.
        /// </summary>
        public static class Purchase
        {
            /// <summary>
            /// Client-side purchase calls. There are no fields, so an order id must be passed from
            /// one call to the next by the caller.
            /// </summary>
            public static class Client
            {
              
                /// <summary>
                /// Buys a single item from a store using virtual currency
                /// </summary>
                /// <param name="catalog"></param>
                /// <param name="store"></param>
                /// <param name="itemId"></param>
                /// <param name="price"></param>
                /// <param name="virtualCurrency"></param>
                public static void Purchase(string catalog, string store, string itemId, int price, string virtualCurrency)
                {
                    // Buys one item from the given catalog version and store. The caller supplies
                    // the price and the virtual currency code, both of which are sent with the
                    // request.
                    PurchaseItemRequest request = new PurchaseItemRequest()
                    {
                        CatalogVersion = catalog,
                        ItemId = itemId,
                        Price = price,
                        VirtualCurrency = virtualCurrency,
                        StoreId = store
                    };


                    // There is no callback at all, so the caller cannot tell from here whether the
                    // purchase went through.
                    PlayFabClientAPI.PurchaseItem(request, (result) =>
                    {
                        Debug.Log("Purchased Made");
                    },
                    (error) =>
                    {
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    });
                }

                /// <summary>
                /// Starts a purchase based on a virtual currency
                /// </summary>
                /// <param name="catalog"></param>
                /// <param name="store"></param>
                /// <param name="items"></param>
                /// <param name="resultCallback"></param>
                public static void MultiplePurchase(string catalog, string store, List<ItemPurchaseRequest> items, Action<string> resultCallback)
                {
                    // First step of a multi-item order. The returned OrderId must be passed to
                    // DefinePaymentCurrency and then to FinishPurchase, in that order.
                    StartPurchaseRequest request = new StartPurchaseRequest()
                    {
                        CatalogVersion = catalog,
                        StoreId = store,
                        Items = items
                    };

                    // Only the order id is forwarded to the caller. Failures are only logged, so
                    // resultCallback does not run and no order id exists.
                    PlayFabClientAPI.StartPurchase(request, (result) =>
                    {
                        Debug.Log("Purchased Started");
                        resultCallback(result.OrderId);
                    }, (error) =>
                    {
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    });

                }

                /// <summary>
                /// Define the currency to use for payment
                /// </summary>
                /// <param name="orderId"></param>
                /// <param name="currencyKey"></param>
                public static void DefinePaymentCurrency(string orderId, string currencyKey)
                {
                    // Second step: pays the order started by MultiplePurchase with the currency
                    // named by currencyKey.
                    PayForPurchaseRequest request = new PayForPurchaseRequest()
                    {
                        OrderId = orderId,
                        Currency = currencyKey
                    };

                    // This only logs. It gives no callback, so a caller chaining FinishPurchase
                    // has no completion event from here to wait on.
                    PlayFabClientAPI.PayForPurchase(request, (result) =>
                    {
                        Debug.Log("Purchased Payment Defined");
                    }, (error) =>
                    {
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    });
                }

                /// <summary>
                /// Finish ongoing purchase
                /// </summary>
                /// <param name="orderId"></param>
                public static void FinishPurchase(string orderId)
                {
                    // Last step: confirms the order with the given id. The order must have been
                    // started and paid in the steps above.
                    ConfirmPurchaseRequest request = new ConfirmPurchaseRequest
                    {
                        OrderId = orderId
                    };

                    // The outcome is logged only.
                    PlayFabClientAPI.ConfirmPurchase(request, (result) =>
                    {
                        Debug.Log("Purchased Finished");
                    }, (error) =>
                    {
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    });
                }

                /// <summary>
                /// Redeem coupon. Grants the player the specified items from the coupon.
                /// </summary>
                /// <param name="catalog"></param>
                /// <param name="couponCode"></param>
                /// <param name="resultCallback"></param>
                /// <param name="errorCallback"></param>
                public static void RedeemCoupon(string catalog, string couponCode, Action<List<ItemInstance>> resultCallback, Action errorCallback = null)
                {
                    // Redeems the coupon code against the given catalog version.
                    RedeemCouponRequest request = new RedeemCouponRequest()
                    {
                        CatalogVersion = catalog,
                        CouponCode = couponCode

                    };

                    // On success the list of granted item instances is passed on. On failure
                    // errorCallback runs if one was given.
                    PlayFabClientAPI.RedeemCoupon(request, (result) =>
                    {
                        Debug.Log("Coupen redeemed");
                        resultCallback(result.GrantedItems);
                    },
                    (error) =>
                    {
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                        errorCallback?.Invoke();
                    });
                }

                /// <summary>
                /// Adds the specified IOS in-app purchase receipt to the player's profile data, validating it with IOS if the receipt has not yet been fulfilled.
                /// </summary>
                /// <param name="receiptData"></param>
                public static void RestoreIOSPurchases(string receiptData)
                {
                    // Sends the receipt data unchanged to restore the player's earlier purchases.
                    RestoreIOSPurchasesRequest request = new RestoreIOSPurchasesRequest()
                    {
                        ReceiptData = receiptData
                    };

                    // The outcome is logged only, and no callback is offered.
                    PlayFabClientAPI.RestoreIOSPurchases(request, (result) =>
                    {
                        Debug.Log("Purchases Restored");
                    },
                    (error) =>
                    {
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    });
                }

                /// <summary>
                /// Validates a IOS receipt with Apple's servers, and tags the receipt as fulfilled for a given user.
                /// </summary>
                /// <param name="receiptData"></param>
                /// <param name="price"></param>
                /// <param name="currencyCode"></param>
                /// <param name="succesResult"></param>
                public static void ValidateIOSReceipt(string receiptData, int price, string currencyCode, Action succesResult)
                {
                    // The receipt goes unchanged, together with the purchase price as an int and
                    // the currency code.
                    ValidateIOSReceiptRequest request = new ValidateIOSReceiptRequest()
                    {
                        ReceiptData = receiptData,
                        PurchasePrice = price,
                        CurrencyCode = currencyCode
                    };

                    // succesResult runs only on success and may be null. Failures are only logged,
                    // so a caller waiting on the callback gets no signal.
                    PlayFabClientAPI.ValidateIOSReceipt(request, (result) =>
                    {
                        Debug.Log("iOS Validate completed");
                        succesResult?.Invoke();
                    },
                    (error) =>
                    {
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    });
                }

                /// <summary>
                /// Validates a Google Play In-App Purchase receipt and tags it as fulfilled. Contact your PlayFab representative to enable Google Play In-App Purchase Validation for your title.
                /// </summary>
                /// <param name="currencyCode"></param>
                /// <param name="price"></param>
                /// <param name="receiptJson"></param>
                /// <param name="signature"></param>
                /// <param name="succesResult"></param>
                public static void ValidateGooglePlayReceipt(string currencyCode, uint price, string receiptJson, string signature, Action succesResult)
                {
                    // The price is a uint here, unlike the int in the iOS overload. The receipt
                    // JSON and signature are forwarded unchanged.
                    ValidateGooglePlayPurchaseRequest request = new ValidateGooglePlayPurchaseRequest()
                    {
                        CurrencyCode = currencyCode,
                        PurchasePrice = price,
                        ReceiptJson = receiptJson,
                        Signature = signature
                    };

                    // succesResult runs only on success and may be null.
                    PlayFabClientAPI.ValidateGooglePlayPurchase(request, (result) =>
                    {
                        Debug.Log("Validation successful!");
                        succesResult?.Invoke();
                    }
                    , (error) =>
                    {
                        // Failure is written with Debug.Log rather than Debug.LogError, and
                        // nothing is reported to the caller.
                        Debug.Log($"Validation failed: {error.GenerateErrorReport()}");

                    });
                }
            }
        }
        #endregion

        #region Items
        /// <summary>
        /// Catalog, store, inventory and container calls.
        /// </summary>
        public static class Items
        {
            /// <summary>
            /// Client-side item calls. There are no fields, so calls share no state.
            /// </summary>
            public static class Client
            {
               
                /// <summary>
                /// Get Available Store Items
                /// </summary>
                /// <param name="catalog"></param>
                /// <param name="store"></param>
                /// <param name="resultCallback"></param>
                /// <param name="errorCallback"></param>
                public static void GetStoreItems(string catalog, string store, Action<List<StoreItem>> resultCallback, Action errorCallback = null)
                {
                    // Both the catalog version and the store id are needed to pick out the store.
                    GetStoreItemsRequest request = new GetStoreItemsRequest
                    {
                        CatalogVersion = catalog,
                        StoreId = store
                    };

                    // The handlers are local functions that capture both callbacks.
                    PlayFabClientAPI.GetStoreItems(request, OnSuccess, OnError);

                    void OnSuccess(GetStoreItemsResult result)
                    {
                        Debug.Log("Store items gotten");
                        // result.Store is the list of store entries. resultCallback must not be
                        // null.
                        resultCallback(result.Store);
                    }

                    void OnError(PlayFabError error)
                    {
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                        // Failures run errorCallback if one was given.
                        errorCallback?.Invoke();
                    }
                }

                /// <summary>
                /// Gets catalog items
                /// </summary>
                /// <param name="catalog"></param>
                /// <param name="resultCallback"></param>
                /// <param name="errorCallback"></param>
                public static void GetCatalogItems(string catalog, Action<List<CatalogItem>> resultCallback, Action errorCallback = null)
                {
                    // Requests every item of the given catalog version.
                    GetCatalogItemsRequest request = new GetCatalogItemsRequest
                    {
                        CatalogVersion = catalog
                    };

                    // The handlers are local functions that capture both callbacks.
                    PlayFabClientAPI.GetCatalogItems(request, OnSuccess, OnError);

                    void OnSuccess(GetCatalogItemsResult result)
                    {
                        Debug.Log("Catalog items gotten");
                        // The whole catalog list is passed on in a single callback.
                        resultCallback(result.Catalog);
                    }

                    void OnError(PlayFabError error)
                    {
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                        // Failures run errorCallback if one was given.
                        errorCallback?.Invoke();
                    }
                }

                /// <summary>
                /// Get selecte users inventory
                /// </summary>
                public static void GetInventory(Action<List<ItemInstance>> resultCallback, Action errorCallback = null)
                {
                    // An empty request reads the inventory of the current session's player.
                    GetUserInventoryRequest request = new GetUserInventoryRequest();

                    // The handlers are local functions that capture both callbacks.
                    PlayFabClientAPI.GetUserInventory(request, OnSuccess, OnError);

                    void OnSuccess(GetUserInventoryResult result)
                    {
                        Debug.Log("Invetory Gotten");
                        // Only the Inventory list is forwarded. The rest of the result is dropped.
                        resultCallback(result.Inventory);
                    }

                    void OnError(PlayFabError error)
                    {
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                        // Failures run errorCallback if one was given.
                        errorCallback?.Invoke();
                    }
                }

                /// <summary>
                /// Consume Item
                /// </summary>
                /// <param name="itemInstanceId"></param>
                /// <param name="amount"></param>
                public static void ConsumeItem(string itemInstanceId, int amount)
                {
                    // itemInstanceId identifies one item instance, such as one from GetInventory,
                    // and not a catalog item id. amount is the number of uses to consume from it.
                    ConsumeItemRequest request = new ConsumeItemRequest
                    {
                        ConsumeCount = amount,
                        ItemInstanceId = itemInstanceId
                    };

                    // The method offers no callback, so success and failure appear only in the
                    // log.
                    PlayFabClientAPI.ConsumeItem(request, OnSucess, OnError);

                    void OnSucess(ConsumeItemResult result)
                    {
                        // The success handler only logs.
                        Debug.Log("Item Consumed");
                    }

                    void OnError(PlayFabError error)
                    {
                        // Errors are logged and not reported to the caller.
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    }
                }

                /// <summary>
                /// Open Container
                /// </summary>
                /// <param name="catalog"></param>
                /// <param name="containerId"></param>
                public static void OpenItemsContainer(string catalog, string containerId)
                {
                    // Opens a container instance without naming a key item.
                    UnlockContainerInstanceRequest request = new UnlockContainerInstanceRequest
                    {
                        CatalogVersion = catalog,
                        ContainerItemInstanceId = containerId
                    };

                    // The items granted by opening the container are not passed back to the
                    // caller. The outcome is logged only.
                    PlayFabClientAPI.UnlockContainerInstance(request, (result) =>
                    {
                        Debug.Log("Items Container Opened");
                    },
                    (error) =>
                    {
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    });
                }

                /// <summary>
                /// Open Container
                /// </summary>
                /// <param name="containerId"></param>
                public static void OpenItemsContainer(string catalog, string containerId, string keyId)
                {
                    // keyId is the instance id of the key item used to unlock the container.
                    UnlockContainerInstanceRequest request = new UnlockContainerInstanceRequest
                    {
                        CatalogVersion = catalog,
                        ContainerItemInstanceId = containerId,
                        KeyItemInstanceId = keyId
                    };

                    // The outcome is logged only, the same as the keyless overload.
                    PlayFabClientAPI.UnlockContainerInstance(request, (result) =>
                    {
                        Debug.Log("Items Container Opened");
                    },
                    (error) =>
                    {
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    });
                }
            }
        }
        #endregion

        #region Virtual Currency
        /// <summary>
        /// Adds to and subtracts from the signed-in player's virtual currency balances.
        /// </summary>
        public static class VirtualCurrency
        {
            /// <summary>
            /// Client-side currency calls. There are no fields, so calls share no state.
            /// </summary>
            public static class Client
            {
                /// <summary>
                /// Increments the user's balance of the specified virtual currency by the stated amount
                /// </summary>
                /// <param name="virtualCurrency"></param>
                /// <param name="amount"></param>
                /// <param name="resultCallback"></param>
                public static void AddVirtualCurrency(string virtualCurrency, int amount, Action<int> resultCallback)
                {
                    // The currency is named by its code. The amount is an int added to the
                    // player's balance.
                    AddUserVirtualCurrencyRequest request = new AddUserVirtualCurrencyRequest()
                    {
                        Amount = amount,
                        VirtualCurrency = virtualCurrency
                    };

                    // Failures are only logged, so resultCallback does not run.
                    PlayFabClientAPI.AddUserVirtualCurrency(request, (result) =>
                    {
                        Debug.Log("Added virtual currency");
                        // Balance is the balance after the change. For example, 100 held plus an
                        // amount of 25 gives 125 to the callback.
                        resultCallback(result.Balance);
                    },
                    (error) =>
                    {
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    });
                }

                /// <summary>
                /// Decrements the user's balance of the specified virtual currency by the stated amount
                /// </summary>
                /// <param name="virtualCurrency"></param>
                /// <param name="amount"></param>
                /// <param name="resultCallback"></param>
                public static void SubtractVirtualCurrency(string virtualCurrency, int amount, Action<int> resultCallback)
                {
                    // The currency code and amount are set the same way as in AddVirtualCurrency,
                    // but for a subtraction.
                    SubtractUserVirtualCurrencyRequest request = new SubtractUserVirtualCurrencyRequest()
                    {
                        Amount = amount,
                        VirtualCurrency = virtualCurrency
                    };

                    // Failures are only logged, so resultCallback does not run.
                    PlayFabClientAPI.SubtractUserVirtualCurrency(request, (result) =>
                    {
                        Debug.Log("Subtracted virtual currency");
                        // The callback receives the new balance. For example, 100 held minus 30
                        // gives 70.
                        resultCallback(result.Balance);
                    },
                    (error) =>
                    {
                        Debug.LogError($"Error: {error.GenerateErrorReport()}");
                    });
                }
            }
        }
        #endregion
    }
    #endregion

    #region PushNotification
    /// <summary>
    /// Registers the device for push notifications on iOS or Android.
    /// </summary>
    public static class PushNotification
    {
        /// <summary>
        /// Client-side push registration calls. There are no fields, so calls share no state.
        /// </summary>
        public static class Client
        {
            /// <summary>
            /// Registers the supplied IOS device to receive push notifications from the specified user via PlayFab
            /// </summary>
            public static void RegisterIOSPushNotification()
            {
                // Sends an empty registration request, so no confirmation message is requested.
                PlayFabClientAPI.RegisterForIOSPushNotification(new RegisterForIOSPushNotificationRequest(),
                (result) =>
                {
                    Debug.Log("Registered iOS Notification");
                },
                (error) =>
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                });
            }

            /// <summary>
            /// Registers the supplied IOS device to receive push notifications from the specified user via PlayFab
            /// </summary>
            /// <param name="message"></param>
            public static void RegisterIOSPushNotification(string message)
            {
                // Asks the server to send a confirmation push carrying the given message once
                // registration succeeds.
                RegisterForIOSPushNotificationRequest request = new RegisterForIOSPushNotificationRequest()
                {
                    SendPushNotificationConfirmation = true,
                    ConfirmationMessage = message
                };

                // The outcome is logged only.
                PlayFabClientAPI.RegisterForIOSPushNotification(request, (result) =>
                {
                    Debug.Log("Registered iOS Notification");
                },
                (error) =>
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                });
            }

            /// <summary>
            /// Registers the supplied android device to receive push notifications from the specified user via PlayFab
            /// </summary>
            public static void RegisterAndroidPushNotification()
            {
                // Android counterpart of the empty iOS registration. No confirmation is requested.
                PlayFabClientAPI.AndroidDevicePushNotificationRegistration(new AndroidDevicePushNotificationRegistrationRequest(), 
                (result) =>
                {
                    Debug.Log("Registered iOS Notification");
                },
                (error) =>
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                });
            }

            /// <summary>
            /// Registers the supplied android device to receive push notifications from the specified user via PlayFab
            /// </summary>
            /// <param name="message"></param>
            public static void RegisterAndroidPushNotification(string message)
            {
                // Asks for a confirmation push with the given message, the same as the iOS
                // overload.
                AndroidDevicePushNotificationRegistrationRequest request = new AndroidDevicePushNotificationRegistrationRequest()
                {
                    SendPushNotificationConfirmation = true,
                    ConfirmationMessage = message
                };

                // The outcome is logged only.
                PlayFabClientAPI.AndroidDevicePushNotificationRegistration(request, (result) =>
                {
                    Debug.Log("Registered iOS Notification");
                },
                (error) =>
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                });
            }
        }
    }
    #endregion

    #region Contents
    /// <summary>
    /// Title news and content download URLs.
    /// </summary>
    public static class Content
    {
        /// <summary>
        /// Client-side content calls. There are no fields, so calls share no state.
        /// </summary>
        public static class Client
        {
            /// <summary>
            /// Retrieves the title news feed, as configured in the developer portal
            /// </summary>
            /// <param name="resultCallback"></param>
            public static void GetNews(Action<List<TitleNewsItem>> resultCallback)
            {
                // No Count is set, so the server decides how many news items come back.
                GetTitleNewsRequest request = new GetTitleNewsRequest();

                // There is no error callback, so on failure resultCallback never runs.
                PlayFabClientAPI.GetTitleNews(request, OnSuccess, OnError);

                void OnSuccess(GetTitleNewsResult result)
                {
                    Debug.Log("News obtained");
                    // The list of news items is forwarded as received.
                    resultCallback(result.News);
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }

            /// <summary>
            /// Retrieves the title news feed, as configured in the developer portal
            /// </summary>
            /// <param name="entriesLimit"></param>
            /// <param name="resultCallback"></param>
            public static void GetNews(int entriesLimit, Action<List<TitleNewsItem>> resultCallback)
            {
                // Count limits the number of news entries returned to entriesLimit.
                GetTitleNewsRequest request = new GetTitleNewsRequest
                {
                    Count = entriesLimit
                };

                // Failures are only logged, the same as the overload above.
                PlayFabClientAPI.GetTitleNews(request, OnSuccess, OnError);

                void OnSuccess(GetTitleNewsResult result)
                {
                    Debug.Log("News obtained");
                    resultCallback(result.News);
                }

                void OnError(PlayFabError error)
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                }
            }

            /// <summary>
            /// Gets details regarding a specific CDN content item.
            /// </summary>
            /// <param name="key"></param>
            /// <param name="resultCallback"></param>
            /// <param name="useCDN"></param>
            public static void GetContentURL(string key, Action<string> resultCallback, bool useCDN = true)
            {
                // Key names the content item. ThruCDN set by useCDN, true by default, asks for a
                // download URL served through the CDN.
                GetContentDownloadUrlRequest request = new GetContentDownloadUrlRequest()
                {
                    Key = key,
                    ThruCDN = useCDN
                };

                // Failures are only logged, so resultCallback does not run.
                PlayFabClientAPI.GetContentDownloadUrl(request, (result) =>
                {
                    Debug.Log("News obtained");
                    // Only the URL string is forwarded. The download itself is left to the caller.
                    resultCallback(result.URL);
                },
                (error) =>
                {
                    Debug.LogError($"Error: {error.GenerateErrorReport()}");
                });
            }
        }
    }
    #endregion
}
