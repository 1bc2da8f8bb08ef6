/*
 * Draws a draggable Unity immediate-mode window that drives the VelbetixServer wrappers around
 * PlayFab client calls. OnGUI redraws the window on every GUI event, and DoMyWindow dispatches on
 * guiSelected to one page method; MainGUI and the Back button are what change guiSelected. Each
 * page starts with ShowBasicInfo, and most then go through SwitchAPI, which runs the page's client
 * delegate for the current api index. Pages keep their typed input and the last server results in
 * fields of this component. Asynchronous callbacks overwrite those fields, and the next redraw
 * shows the new values. Numeric text fields are filtered and reparsed on every draw, so each one
 * always shows the integer it currently holds.
 */
using UnityEngine;
using System.Collections.Generic;

using PlayFab;
using PlayFab.ClientModels;

using UnitySocial = UnityEngine.Social;

/// <summary>
/// Holds all page state between draws. Unity calls OnGUI on this component, so it must be enabled
/// on an active GameObject for the window to appear.
/// </summary>
public class VelbetixServerGUI : MonoBehaviour 
{
    /// <summary>
    /// Screen rectangle of the window. It is reassigned from GUI.Window on every draw, which is
    /// what keeps a drag from snapping back.
    /// </summary>
    public Rect windowRect = new Rect(40, 70, 300, 500);
	/// <summary>
	/// Back button position in window coordinates, used with GUI.Button rather than GUILayout. With
	/// the 300x500 window it spans x 234.5 to 289.5 and y 460 to 489.3, in the bottom-right corner.
	/// </summary>
	public Rect backRect = new Rect(234.5f, 460, 55, 29.3f);
	/// <summary>
	/// Area where the hovered control's tooltip is printed. It holds the same values as backRect,
	/// so the tooltip text lands in the same bottom-right corner.
	/// </summary>
	public Rect tooltipRect = new Rect(234.5f, 460, 55, 29.3f);

    /// <summary>
    /// Current page. It starts at None, the first GUIType member, which shows the main menu.
    /// </summary>
    private GUIType guiSelected;

	/// <summary>
	/// DoMyWindow assigns Android here on every draw. As a result the iOS and GameCenter buttons on
	/// the login page are drawn red and their clicks are ignored.
	/// </summary>
	private DeviceType device;
	/// <summary>
	/// Index picked in the ShowBasicInfo toolbar, cast back to APIType by SwitchAPI. It starts at
	/// 0, which is Client.
	/// </summary>
	private int 		api;

	// UI Data
	private string 		email 			= string.Empty;
	/// <summary>
	/// Shared by both the Email and the PlayFab login buttons. The text field shows it unmasked.
	/// </summary>
	private string 		password 		= string.Empty;
	/// <summary>
	/// Read only by the PlayFab login button.
	/// </summary>
	private string 		userName 		= string.Empty;

	// Statistic Data
	private List<string>	statistics		= new List<string>();
	/// <summary>
	/// Name typed on the statistics page. Add copies it into the statistics search list, and Update
	/// sends it directly with the current version and value.
	/// </summary>
	private string			statName		= string.Empty;
	/// <summary>
	/// Last list returned by GetStatistics. The callback replaces it as a whole.
	/// </summary>
	private List<StatisticValue> client_statistics = new List<StatisticValue>(); 
	/// <summary>
	/// Parsed from textVersion on every draw. int.TryParse leaves it at 0 whenever the text does
	/// not parse.
	/// </summary>
	private int 			version;
	/// <summary>
	/// Parsed from textValue on every draw, with the same rule: text that does not parse gives 0.
	/// </summary>
	private int 			value;
	/// <summary>
	/// Text shown in the Version field. It is rewritten from version after each parse.
	/// </summary>
	private string 			textVersion		= string.Empty;
	/// <summary>
	/// Text shown in the Value field. It is rewritten from value after each parse.
	/// </summary>
	private string 			textValue		= string.Empty;
	
	// User Info
	private string 		displayName			= string.Empty;
	/// <summary>
	/// Inputs for AddPassword on the user page. They are separate from the login page fields, so
	/// editing them leaves login input untouched.
	/// </summary>
	private string 		newPassword			= string.Empty;
	private string 		newUsername			= string.Empty;
	private string 		loginEmail			= string.Empty;
	/// <summary>
	/// Contact address for AddOrUpdateEmail. The Remove button next to it sends no argument.
	/// </summary>
	private string 		contactEmail		= string.Empty;

	// Friends Info
	private string 		friendID			= string.Empty;
	/// <summary>
	/// Used by the single email add and by the combined add. friendID, declared above, also feeds
	/// Remove friend.
	/// </summary>
	private string 		friendEmail			= string.Empty;
	private string 		friendUsername		= string.Empty;
	/// <summary>
	/// Last list returned by GetFriends; only each entry's Username is drawn.
	/// </summary>
	private List<FriendInfo> friendsList 	= new List<FriendInfo>();
	
	// Data
	private Coins 		coins 				= new Coins();
	/// <summary>
	/// Title-wide values shown on the data page. They are replaced only when GetTitleData returns a
	/// non-null Coins.
	/// </summary>
	private Coins 		titleCoins			= new Coins();

	
	// Leaderboard Data
	private string 		leaderboardName		= string.Empty;
	/// <summary>
	/// Starts at 1. Text that fails to parse sets it to 0, and that 0 is then sent unchanged to the
	/// leaderboard calls.
	/// </summary>
	private int 		maxResults			= 1;
	/// <summary>
	/// Shared by all three leaderboard searches. Whichever callback arrives last decides what the
	/// table shows.
	/// </summary>
	private List<PlayerLeaderboardEntry> leaderboardResults = new List<PlayerLeaderboardEntry>();
	
	/// <summary>
	/// Player ID typed for the around-player search. It is independent of the logged-in player's
	/// ID.
	/// </summary>
	private string 		leaderboardPlayerId	= string.Empty;
	
	private string		catalogName			= string.Empty;
	private string		storeName			= string.Empty;
	/// <summary>
	/// Amount used by both Add and Subtract. The minus sign is stripped during filtering, so a
	/// negative amount cannot be typed.
	/// </summary>
	private int			currencyAmount		= 0;
	/// <summary>
	/// Balance reported by the last currency callback. It stays 0 until one returns.
	/// </summary>
	private int			gems				= 0;
	/// <summary>
	/// Last result of GetStoreItems. Each item gets one Buy button per priced currency.
	/// </summary>
	private List<StoreItem> storeItems 		= new List<StoreItem>();
	/// <summary>
	/// Last result of GetInventory, shown read-only.
	/// </summary>
	private List<ItemInstance> inventoryItems = new List<ItemInstance>();

	/// <summary>
	/// Last result of GetNews, drawn as title and body rows.
	/// </summary>
	private List<TitleNewsItem> news 		= new List<TitleNewsItem>();

	// Profile Model Info
	private UserAccountInfo 	accountInfo;
	/// <summary>
	/// Last result of GetProfile. It is drawn only while logged in.
	/// </summary>
	private PlayerProfileModel 	profileModel;
    /// <summary>
    /// Unity can call this several times per frame, for layout, input and repaint events. Assigning
    /// the returned rect carries a drag across calls. Window id 0 has to stay unique among the
    /// windows drawn by this script.
    /// </summary>
    void OnGUI()
    {
        this.windowRect = GUI.Window(0, this.windowRect, DoMyWindow, "Velbetix Server GUI");
    }

    /// <summary>
    /// Window callback. Rect coordinates inside it are relative to the window's top-left corner,
    /// not the screen.
    /// </summary>
    void DoMyWindow(int windowID)
    {
		// Turns the top 20 pixels into a drag handle. The 10000 width covers the full window width
		// whatever its size.
		GUI.DragWindow(new Rect(0,0, 10000, 20));
		// Runs on every draw, so any other value the field held is replaced before the login page
		// reads it.
		device = DeviceType.Android;

        // GUIType.Purchase has no case here. Selecting it would draw nothing but the Back button.
        switch (guiSelected)
        {
            case GUIType.None:
                this.MainGUI();
                break;
			case GUIType.Login:
				this.LoginGUI ();
				break;
            case GUIType.Data:
                this.DataGUI();
                break;
            case GUIType.Statistic:
                this.StatisticGUI();
                break;
			case GUIType.Leaderboard:
				this.LeaderboardGUI();
				break;
			case GUIType.User:
				this.UserGUI();
				break;
			case GUIType.Items:
				this.ItemsGUI();
				break;
			case GUIType.Content:
				this.ContentGUI();
				break;
            default:
                break;
        }

		// Back is hidden on the main menu. On any other page, clicking it returns to None, and the
		// menu appears on the next draw.
		if( guiSelected != GUIType.None )
		{
			if( GUI.Button(this.backRect, "Back") )
				guiSelected = GUIType.None;
		}

		// GUI.tooltip holds the tooltip of the control under the mouse, taken from each
		// GUIContent's second argument. Hovering a button therefore prints the wrapper call it
		// makes. The style is rebuilt on every draw from the current skin.
		GUIStyle tooltipStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
		tooltipStyle.fontSize = 10;
		tooltipStyle.alignment = TextAnchor.LowerLeft;
		GUI.Label(tooltipRect, GUI.tooltip, tooltipStyle);
    }

	// Main GUI Selection
    void MainGUI()
    {
		// Passing false hides the API toolbar on the menu.
		this.ShowBasicInfo ("Options", false);

		// Else-if chain: once one button reports a click, the buttons below it are not drawn for
		// that event.
		if (GUILayout.Button ("Login")) {
			this.guiSelected = GUIType.Login;
		} else if (GUILayout.Button ("User/Friends")) {
			this.guiSelected = GUIType.User;
		} else if (GUILayout.Button ("Statistics")) {
			this.guiSelected = GUIType.Statistic;
		} else if (GUILayout.Button ("Player Data")) {
			this.guiSelected = GUIType.Data;
		}	else if (GUILayout.Button ("Leaderboards")) {
			this.guiSelected = GUIType.Leaderboard;
		}	else if (GUILayout.Button ("Purchase/Items")) {
			this.guiSelected = GUIType.Items;
		} else if (GUILayout.Button ("Content")) {
			this.guiSelected = GUIType.Content;
		}
    }

	/// <summary>
	/// Login page. Each button starts an asynchronous login whose success callback only writes to
	/// the log.
	/// </summary>
	void LoginGUI()
	{
		ShowBasicInfo ("Login", false);

		GUIStyle labelStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
		labelStyle.alignment = TextAnchor.MiddleCenter;

		GUILayout.BeginVertical ("box");
		{
			// isLogged is read on every draw. After an asynchronous login succeeds, a later redraw
			// swaps the form for the "Already Logged in" label.
			if( !VelbetixServer.Login.isLogged )
			{
				// Setup Style
				GUIStyle buttonStyle = new GUIStyle(GUI.skin.GetStyle("Button"));

				GUIStyle disabledStyle = new GUIStyle(GUI.skin.GetStyle("Button"));
				// Red text in every state marks a platform button as unavailable. The button still
				// receives clicks, so each call site also checks device.
				disabledStyle.hover.textColor = disabledStyle.active.textColor = disabledStyle.normal.textColor = disabledStyle.hover.textColor  = Color.red;	

				// User Name
				GUILayout.BeginHorizontal ();
				{
					GUILayout.Label ("User:");
					// Sent only by the PlayFab button; the Email button uses email instead.
					userName = GUILayout.TextField (userName, GUILayout.Width (225f));
				}
				GUILayout.EndHorizontal ();

				// Email
				GUILayout.BeginHorizontal ();
				{
					GUILayout.Label ("Email:");
					email = GUILayout.TextField (email, GUILayout.Width (225f));
				}	
				GUILayout.EndHorizontal ();

				// Password
				GUILayout.BeginHorizontal ();
				{
					GUILayout.Label ("Password:");
					password = GUILayout.TextField (password, GUILayout.Width (205f));
				}
				GUILayout.EndHorizontal ();


				// Delegate success
				if(GUILayout.Button(new GUIContent("Anonymous", "VelbetixServer.Login.Anonymous(succesCallback)"), buttonStyle ))
				{
					// The callback only logs. The page learns of success by reading
					// VelbetixServer.Login.isLogged on later draws.
					VelbetixServer.Login.Anonymous (() =>
					                               {
						Debug.Log("Anonymous Login: Succes");
					});
				}
				if(GUILayout.Button(new GUIContent("Email", "VelbetixServer.Login.Email(email, password, succesCallback)"), buttonStyle ))
				{
					VelbetixServer.Login.Email (email, password,() =>
					                           {
						Debug.Log("Email Login: Succes");
					});
				}

				// Delegate success
				if(GUILayout.Button(new GUIContent("PlayFab", "VelbetixServer.Login.PlayFab(user, password, succesCallback)"), buttonStyle ))
				{
					VelbetixServer.Login.PlayFab (userName, password, () =>
					                             {
						Debug.Log("PlayFab Login: Succes");
					});
				}

				// Delegate success
				GUIStyle iOSStyle = (device == DeviceType.iOS) ? buttonStyle : disabledStyle;
				// The button is drawn before the device test so it keeps its layout slot whatever
				// the device is. The && after it means a click does nothing unless device is iOS.
				if( GUILayout.Button(new GUIContent("iOS ID", "VelbetixServer.Login.iOS(succesCallback)"), iOSStyle ) && device == DeviceType.iOS)
				{
					VelbetixServer.Login.iOS (() =>
					                         {
						Debug.Log("iOS Login: Succes");
					});
				}
				// GameCenter additionally needs the Unity Social local user to be authenticated.
				// Both conditions are rechecked when the click is handled.
				iOSStyle = (device == DeviceType.iOS && UnitySocial.localUser.authenticated) ? buttonStyle : disabledStyle;
				if( GUILayout.Button(new GUIContent("GameCenter", "VelbetixServer.Login.GameCenter(succesCallback)"), iOSStyle ) && device == DeviceType.iOS && UnitySocial.localUser.authenticated)
				{
					VelbetixServer.Login.GameCenter (() =>
					                                {
						Debug.Log("GameCenter Login: Succes");
					});
				}


				// Delegate success
				GUIStyle androidStyle = (device == DeviceType.Android) ? buttonStyle : disabledStyle;
				if( GUILayout.Button(new GUIContent("Android ID", "VelbetixServer.Login.Android(succesCallback)"), androidStyle ) && device == DeviceType.Android)
				{
					VelbetixServer.Login.Android (() =>
					                             {
						Debug.Log("Android Login: Succes");
					});
				}
				// Same expression as above, recomputed for the Google Account button.
				androidStyle = (device == DeviceType.Android) ? buttonStyle : disabledStyle;
				if( GUILayout.Button(new GUIContent("Google Account", "VelbetixServer.Login.GoogleAccount(succesCallback)"), androidStyle ) && device == DeviceType.Android)
				{
					VelbetixServer.Login.GoogleAccount (() =>
					                                   {
						Debug.Log("GoogleAccount Login: Succes");
					});
				}

				// These platforms are shown only as labels, with no login action attached.
				GUILayout.Label("Facebook", labelStyle);
				GUILayout.Label("Kongregate", labelStyle);
				GUILayout.Label("Steam", labelStyle);
				GUILayout.Label("WindowsHello", labelStyle); 

			}
			else
			{
				GUILayout.Label("Already Logged in", labelStyle);
			}
		}
		GUILayout.EndVertical ();
	}

	void DataGUI()
	{
		ShowBasicInfo ("Player Data");

		// Only the first delegate runs while api is Client.
		SwitchAPI (DataClientGUI, DataServerGUI, DataAdminGUI);
	}

	void StatisticGUI()
	{
		ShowBasicInfo ("Statistics");

		SwitchAPI (StatisticClientGUI, StatisticServerGUI, StatisticAdminGUI);
	}

	void LeaderboardGUI()
	{
		ShowBasicInfo ("Leaderboards & Prize Tables");
		// Passing null for server and admin is accepted, because SwitchAPI invokes only client, in
		// its Client case.
		SwitchAPI (LeaderboardClientGUI, null, null);
	}
	
	void UserGUI()
	{
		ShowBasicInfo ("User/Friends");
		SwitchAPI (UserClientGUI, null, null);
	}
	
	void ItemsGUI()
	{
		ShowBasicInfo ("Purchase/Items");
		SwitchAPI (ItemsClientGUI, null, null);
	}

	void ContentGUI()
	{
		ShowBasicInfo ("Content");
		SwitchAPI (ContentClientGUI, null, null);
	}

	#region GUI Methods
	void StatisticAdminGUI()
	{
	}


	void DataAdminGUI()
	{
	}
	
	void StatisticServerGUI()
	{
	}

	void DataServerGUI()
	{
	}

	/// <summary>
	/// Builds a list of statistic names, updates one statistic, and shows the values from the last
	/// search.
	/// </summary>
	void StatisticClientGUI()
	{
		GUIStyle labelStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
		labelStyle.alignment = TextAnchor.MiddleCenter;

		GUILayout.BeginVertical ("box");
		{
			GUILayout.BeginHorizontal ();
			{
				GUILayout.Label ("Version:", GUILayout.Width (65f));
				textVersion = GUILayout.TextField (textVersion, GUILayout.Width (30f));
				// Keeps only ASCII letters, digits and spaces, then reparses the text. For
				// example, "-7" becomes 7, "12a" fails to parse and shows 0, and "99999999999"
				// overflows int, fails and shows 0.
				textVersion = System.Text.RegularExpressions.Regex.Replace (textVersion, @"[^a-zA-Z0-9 ]", string.Empty);
				int.TryParse(textVersion, out this.version );
				// Writing the parsed number back keeps the field in sync. "007" shows as 7, and
				// clearing the field shows 0.
				textVersion = this.version.ToString();
			}
			GUILayout.EndHorizontal ();
			GUILayout.BeginHorizontal ();
			{
				GUILayout.Label ("Value:", GUILayout.Width (65f));
				textValue = GUILayout.TextField (textValue, GUILayout.Width (100));
				textValue = System.Text.RegularExpressions.Regex.Replace (textValue, @"[^a-zA-Z0-9 ]", string.Empty);
				int.TryParse(textValue, out this.value );
				textValue = this.value.ToString();
			}
			GUILayout.EndHorizontal ();
			GUILayout.BeginHorizontal ();
			{
				GUILayout.Label ("Name:", GUILayout.Width (65f));
				statName = GUILayout.TextField (statName);
				if (GUILayout.Button ("Add", GUILayout.Width (40f))) 
				{
					// Ordinal comparison, so "Score" and "score" are both kept, but the exact same
					// name is added only once. An empty name can also be added.
					if (!statistics.Exists( 
						x => 
					    string.Equals(x, statName, System.StringComparison.Ordinal)))
					{
						statistics.Add (statName);
					}
				}
				if (GUILayout.Button (new GUIContent("Update", "VelbetixServer.Statistics.Client.UpdateStatistic(statistic, version, value)"),  GUILayout.Width (55f)))
				{
					// Sends the typed name, not the list. version cannot be negative here, so the
					// uint cast keeps its value.
					VelbetixServer.Statistics.Client.UpdateStatistic(statName, (uint)this.version, this.value);
				}
			}
			GUILayout.EndHorizontal ();
			
			GUILayout.Label ("Statistics", labelStyle);
			
			GUILayout.BeginVertical ("box");
			// One row with a Remove button per name.
			foreach (string s in statistics) 
			{
				GUILayout.BeginHorizontal ();
				GUILayout.Label (s);
				if (GUILayout.Button ("Remove", GUILayout.Width (75f))) 
				{
					// Removing changes the list, so the row is closed and the loop stops at once;
					// carrying on with the foreach over the changed list would throw.
					statistics.Remove (s);
					GUILayout.EndHorizontal ();
					break;
				}
				GUILayout.EndHorizontal ();	
			}
			GUILayout.EndVertical ();
		}
		GUILayout.EndVertical ();

		GUILayout.BeginVertical ("box");
		{
			if (GUILayout.Button (new GUIContent("Search Statistics", "VelbetixServer.Statistics.Client.GetStatistics(statisticNames[], resultCallback)")))
			{
				// Sends every listed name in one call. An empty list sends an empty array.
				VelbetixServer.Statistics.Client.GetStatistics(statistics.ToArray(), delegate(List<StatisticValue> result)
				{
					client_statistics = result;
				});
			}
			
			GUILayout.BeginHorizontal ();
					// The header is drawn grey, then the colour is reset to white because the same
					// style is reused for the rows.
					labelStyle.normal.textColor = Color.grey;
					GUILayout.Label ("Name", labelStyle, GUILayout.Width(130f));
					GUILayout.Label ("Value", labelStyle);
					GUILayout.Label ("Version", labelStyle);
					labelStyle.normal.textColor = Color.white;
			GUILayout.EndHorizontal ();
					foreach (StatisticValue p in client_statistics) 
					{
						GUILayout.BeginHorizontal ();
						{
							GUILayout.Label (p.StatisticName, labelStyle, GUILayout.Width(130f));
							GUILayout.Label (p.Value.ToString (), labelStyle);
							GUILayout.Label (p.Version.ToString (), labelStyle);
						}
						GUILayout.EndHorizontal ();
					}
		}
		GUILayout.EndVertical ();
	}
	
	/// <summary>
	/// Shows title data read-only and lets the user edit and round-trip a Coins object as user
	/// data.
	/// </summary>
	void DataClientGUI()
	{
		GUIStyle labelStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
		labelStyle.alignment = TextAnchor.MiddleCenter;
		
		GUILayout.BeginVertical ("box");
		
		GUILayout.Label ("Example Title Data Class: " + this.titleCoins.GetType().ToString(), labelStyle);
		GUILayout.BeginHorizontal ();
		{
			GUILayout.Label ("Gems:");
			// The returned text is discarded, so these fields display the title values, and
			// anything typed into them reverts on the next draw.
			GUILayout.TextField (this.titleCoins.gems.ToString());
			GUILayout.Label ("Gold:");
			GUILayout.TextField (this.titleCoins.gold.ToString());
			GUILayout.Label ("Token:");
			GUILayout.TextField (this.titleCoins.tokens.ToString());
		}
		GUILayout.EndHorizontal ();
		
		if (GUILayout.Button(new GUIContent("Get Title Data", "VelbetixServer.Statistics.Client.GetTitleData<T>(resultCallback)"))) 
		{
			VelbetixServer.Data.Client.GetTitleData<Coins>(delegate(Coins result) 
			                  {
				// ?? keeps the current object when the callback delivers null.
				this.titleCoins = result ?? this.titleCoins;
			});
		}
		GUILayout.Space (10);
		GUILayout.Label ("Example Data Class: " + this.coins.GetType().ToString(), labelStyle);
		GUILayout.BeginHorizontal ();
		{
			GUILayout.Label ("Gems:");
			// Same filter-and-parse as on the statistics page, but written directly into the coins
			// fields, so an entry that does not parse sets that field to 0.
			string txt = GUILayout.TextField (this.coins.gems.ToString ());
			txt = System.Text.RegularExpressions.Regex.Replace (txt, @"[^a-zA-Z0-9 ]", string.Empty);
            int.TryParse(txt, out this.coins.gems);
			
			GUILayout.Label ("Gold:");
			txt = GUILayout.TextField (this.coins.gold.ToString ());
			txt = System.Text.RegularExpressions.Regex.Replace (txt, @"[^a-zA-Z0-9 ]", string.Empty);
			int.TryParse(txt, out this.coins.gold);
			
			GUILayout.Label ("Token:");
			txt = GUILayout.TextField (this.coins.tokens.ToString ());
			txt = System.Text.RegularExpressions.Regex.Replace (txt, @"[^a-zA-Z0-9 ]", string.Empty);
			int.TryParse(txt, out this.coins.tokens);
		}
		GUILayout.EndHorizontal ();
		
		if (GUILayout.Button(new GUIContent("Set User Data", "VelbetixServer.Statistics.Client.SetUserData(data)"))) 
		{ 
			// Sends the current coins object, with no callback attached.
			VelbetixServer.Data.Client.SetUserData(this.coins);
		}
		
		if (GUILayout.Button(new GUIContent("Get User Data", "VelbetixServer.Statistics.Client.GetUserData<T>(resultCallback)"))) 
		{
			VelbetixServer.Data.Client.GetUserData<Coins>(delegate(Coins result) 
			                  {
				// A null result leaves the edited values in place.
				this.coins = result ?? this.coins;
			});
		}
		
		GUILayout.EndVertical ();
	}
	
	/// <summary>
	/// Account and profile views, user credential edits, and friend management, all for the
	/// logged-in player.
	/// </summary>
	void UserClientGUI()
	{
		GUIStyle labelStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
		labelStyle.alignment = TextAnchor.MiddleCenter;	
		
		GUILayout.BeginVertical ("box");
		{
			if (GUILayout.Button (new GUIContent("Update Account Info", "VelbetixServer.User.Client.GetAccountInfoByPlayFabID(playFabID, resultCallback)")))
			{
				// Looks up the logged-in player's own ID. The callback stores the result for the
				// label below.
				VelbetixServer.User.Client.GetAccountInfoByPlayFabID(VelbetixServer.Login.playFabID, delegate(UserAccountInfo result)
				{
					accountInfo = result;
				});		
			}
			
			// Drawn only when logged in and a result has arrived. A stored accountInfo is hidden
			// again whenever isLogged is false.
			if(VelbetixServer.Login.isLogged && accountInfo != null)
			{
				GUILayout.Label("Username: " + accountInfo.Username);
			}
		}
		GUILayout.EndVertical ();
		
		GUILayout.BeginVertical ("box");
		{
            if (GUILayout.Button(new GUIContent("Update Profile Model", "VelbetixServer.User.Client.GetProfile(playFabID, resultCallback)")))
            {
                VelbetixServer.User.Client.GetProfile(VelbetixServer.Login.playFabID, delegate (PlayerProfileModel result)
                {
                    profileModel = result;
                });
            }
			if(VelbetixServer.Login.isLogged && profileModel != null)
			{
				GUILayout.Label("Display Name: " + profileModel.DisplayName);
				// LastLogin is nullable, so the label is skipped when it is null. Only the first
				// entry of Locations is shown.
				if(profileModel.LastLogin != null) { GUILayout.Label("Last Login: " + profileModel.LastLogin.Value.ToLongDateString()); }
				if(profileModel.Locations != null && profileModel.Locations.Count > 0) { GUILayout.Label("Location: " + profileModel.Locations[0].ContinentCode.ToString() + " " + profileModel.Locations[0].CountryCode.ToString() + " " + profileModel.Locations[0].City); }
			}
		}
		GUILayout.EndVertical ();
		
		GUILayout.BeginVertical ("box");
		{
			GUILayout.BeginHorizontal ();
			{
				GUILayout.Label ("Display Name: ");
				this.displayName = GUILayout.TextField (this.displayName, GUILayout.Width(115.0f));
				if (GUILayout.Button (new GUIContent("Update", "VelbetixServer.User.Client.UpdateDisplayName(username)"), GUILayout.Width(60.0f)))
				{
					// Passes an empty callback; the profile section shows the change only after
					// Update Profile Model is pressed again.
					VelbetixServer.User.Client.UpdateDisplayName(this.displayName, () => { });
				}
			}
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal ();
			{
				GUILayout.Label ("Contact email: ");
				this.contactEmail = GUILayout.TextField (this.contactEmail, GUILayout.Width(115.0f));
				if (GUILayout.Button (new GUIContent("Update", "VelbetixServer.User.Client.AddOrUpdateEmail(contactEmail)"), GUILayout.Width(60.0f)))
				{
					VelbetixServer.User.Client.AddOrUpdateEmail(this.contactEmail);
				}
			}
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal ();
			{
				GUILayout.FlexibleSpace();
				if (GUILayout.Button (new GUIContent("Remove", "VelbetixServer.User.Client.RemoveEmail()"), GUILayout.Width(60.0f)))
				{
					VelbetixServer.User.Client.RemoveEmail();
				}
			}
			GUILayout.EndHorizontal();
			
			GUILayout.Space(10);
			
			GUILayout.BeginHorizontal ();
			{
				GUILayout.BeginVertical ();
				{
					GUILayout.BeginHorizontal ();
					{
						GUILayout.Label ("Password: ");
						this.newPassword = GUILayout.TextField (this.newPassword, GUILayout.Width(135.0f));
					}
					GUILayout.EndHorizontal ();
					GUILayout.BeginHorizontal ();
					{
						GUILayout.Label ("Username: ");
						this.newUsername = GUILayout.TextField (this.newUsername, GUILayout.Width(135.0f));
					}
					GUILayout.EndHorizontal ();
					GUILayout.BeginHorizontal ();
					{
						GUILayout.Label ("Login email: ");
						this.loginEmail = GUILayout.TextField (this.loginEmail, GUILayout.Width(135.0f));
					}
					GUILayout.EndHorizontal ();
				}
				GUILayout.EndVertical ();
				
				GUILayout.BeginVertical ();
				{
					// A height of 70 makes Save span the three input rows to its left. It sends
					// all three fields together.
					if (GUILayout.Button (new GUIContent("Save", "VelbetixServer.User.Client.AddPassword(username, password, loginEmail)"), GUILayout.Height(70.0f)))
					{
						VelbetixServer.User.Client.AddPassword(this.newUsername, this.newPassword, this.loginEmail);
					}
				}
				GUILayout.EndVertical ();
			}
			GUILayout.EndHorizontal ();
		}
		GUILayout.EndVertical ();
		
		GUILayout.BeginVertical ("box");
		{
			GUILayout.Label("Friend Configuration", labelStyle);
			
			GUILayout.BeginHorizontal ();
			{
				GUILayout.Label ("FriendID");
				this.friendID = GUILayout.TextField (this.friendID, GUILayout.Width(130f));
				if (GUILayout.Button (new GUIContent("Add", "VelbetixServer.User.Client.AddFriendByPlayFabID(friendID)"), GUILayout.Width(40f)))
				{
					VelbetixServer.User.Client.AddFriendByPlayFabID(this.friendID);
				}
			}
			GUILayout.EndHorizontal ();
			
			GUILayout.BeginHorizontal ();
			{
				GUILayout.Label ("Email");
				this.friendEmail = GUILayout.TextField (this.friendEmail, GUILayout.Width(130f));
				if (GUILayout.Button (new GUIContent("Add", "VelbetixServer.User.Client.AddFriendByEmail(friendEmail)"), GUILayout.Width(40f)))
				{
					VelbetixServer.User.Client.AddFriendByEmail(this.friendEmail);
				}
			}
			GUILayout.EndHorizontal ();
			
			GUILayout.BeginHorizontal ();
			{
				GUILayout.Label ("Username");
				this.friendUsername = GUILayout.TextField (this.friendUsername, GUILayout.Width(130f));
				if (GUILayout.Button (new GUIContent("Add", "VelbetixServer.User.Client.AddFriendByUsername(friendname)"), GUILayout.Width(40f)))
				{
					VelbetixServer.User.Client.AddFriendByUsername(this.friendUsername);
				}
			}
			GUILayout.EndHorizontal ();
			
			// Sends all three friend fields in one call.
			if (GUILayout.Button (new GUIContent("Add using all", "VelbetixServer.User.Client.AddFriend(friendID, friendEmail, friendname)")))
			{
				VelbetixServer.User.Client.AddFriend(this.friendID, this.friendEmail, this.friendUsername);
			}
			
			if (GUILayout.Button (new GUIContent("Remove friend", "VelbetixServer.User.Client.RemoveFriend(friendID)")))
			{
				VelbetixServer.User.Client.RemoveFriend(this.friendID);
			}
		}
		GUILayout.EndVertical ();
		
		GUILayout.BeginVertical ("box");
		{
			if (GUILayout.Button (new GUIContent("Search Friends", "VelbetixServer.User.Client.GetFriends(includeSteamFriends, includeFacebookFriends, resultCallback)")))
			{
                // Both flags are false. The tooltip names them includeSteamFriends and
                // includeFacebookFriends.
                VelbetixServer.User.Client.GetFriends(false, false, delegate(List<FriendInfo> result) 
                {
                    friendsList = result;
                });
			}
			
			labelStyle.normal.textColor = Color.grey;
			GUILayout.Label ("Friends List", labelStyle);
			labelStyle.normal.textColor = Color.white;
			foreach(FriendInfo friend in friendsList)
			{
				GUILayout.Label(friend.Username, labelStyle);
			}
		}
		GUILayout.EndVertical ();
	}
	
	/// <summary>
	/// Three leaderboard queries that share one name, one result count and one results table.
	/// </summary>
	void LeaderboardClientGUI()
	{
		GUIStyle labelStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
		labelStyle.alignment = TextAnchor.MiddleCenter;	
		
		GUILayout.BeginVertical ("box");
		{
			GUILayout.BeginHorizontal ();
			{
				GUILayout.Label ("Leaderboard Name:");
				this.leaderboardName = GUILayout.TextField (this.leaderboardName, GUILayout.Width(125f));
			}
			GUILayout.EndHorizontal ();
			GUILayout.BeginHorizontal ();
			{
				GUILayout.Label ("Number of results:");
				string txt = GUILayout.TextField (this.maxResults.ToString());
				txt = System.Text.RegularExpressions.Regex.Replace (txt, @"[^a-zA-Z0-9 ]", string.Empty);
                // Uses the same filter-and-parse rule as the other numeric fields; an empty or
                // invalid entry gives 0.
                int.TryParse(txt, out this.maxResults);
			}
			GUILayout.EndHorizontal ();
			
			if (GUILayout.Button(new GUIContent("Search Leaderboard", "VelbetixServer.Leaderboard.Client.GetLeaderboard(name, maxResults, resultCallback)"))) 
			{
                VelbetixServer.Leaderboard.Client.GetLeaderboard(this.leaderboardName, this.maxResults, delegate(List<PlayerLeaderboardEntry> result) 
                {
                    this.leaderboardResults = result;
                });
			}
			
			if (GUILayout.Button(new GUIContent("Search Friends Leaderboard", "VelbetixServer.Leaderboard.Client.GetFriendsLeaderboard(name, maxResults, resultCallback)"))) 
			{
                VelbetixServer.Leaderboard.Client.GetFriendsLeaderboard(this.leaderboardName, this.maxResults, delegate(List<PlayerLeaderboardEntry> result) 
                {
                    this.leaderboardResults = result;
                });
			}
			
			GUILayout.BeginHorizontal ();
			{
				GUILayout.Label ("PlayFabPlayerID:");
				this.leaderboardPlayerId = GUILayout.TextField (this.leaderboardPlayerId, GUILayout.Width(125f));
			}
			GUILayout.EndHorizontal ();
			if (GUILayout.Button(new GUIContent("Search Around Player Leaderboard", "VelbetixServer.Leaderboard.Client.GetLeaderboardAroundPlayer(playFabId, name, maxResults, resultCallback)"))) 
			{
                // Uses the typed player ID, not the logged-in player's ID.
                VelbetixServer.Leaderboard.Client.GetLeaderboardAroundPlayer(this.leaderboardPlayerId, this.leaderboardName, this.maxResults, delegate(List<PlayerLeaderboardEntry> result) 
                {
                    this.leaderboardResults = result;
                });
			}
		}
		GUILayout.EndVertical ();
		
		GUILayout.BeginVertical ("box");
		{
			GUILayout.Label ("Leaderboard Results", labelStyle);
				labelStyle.normal.textColor = Color.grey;
				GUILayout.BeginHorizontal ();
				GUILayout.Label ("Rank", labelStyle);
				GUILayout.Label ("Name", labelStyle);
				GUILayout.Label ("Value", labelStyle);
				GUILayout.EndHorizontal ();
				labelStyle.normal.textColor = Color.white;
			// One row per entry: position, display name, statistic value.
			foreach (PlayerLeaderboardEntry p in this.leaderboardResults) 
			{
				GUILayout.BeginHorizontal ();
				GUILayout.Label (p.Position.ToString (), labelStyle);
				GUILayout.Label (p.DisplayName, labelStyle);
				GUILayout.Label (p.StatValue.ToString (), labelStyle);
				GUILayout.EndHorizontal ();
			}
		}
		GUILayout.EndVertical ();
	}
	
	/// <summary>
	/// Virtual currency changes, store and inventory queries, and purchases by currency.
	/// </summary>
	void ItemsClientGUI()
	{
		GUIStyle labelStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
		labelStyle.alignment = TextAnchor.MiddleCenter;		
		
		GUILayout.BeginVertical ("box");
		{
			GUILayout.BeginHorizontal ();
			{
				GUILayout.Label ("Gems: " + this.gems.ToString());
				string txt = GUILayout.TextField (this.currencyAmount.ToString ());
				txt = System.Text.RegularExpressions.Regex.Replace (txt, @"[^a-zA-Z0-9 ]", string.Empty);
				int.TryParse(txt, out this.currencyAmount);
				
				if (GUILayout.Button(new GUIContent("Add", "VelbetixServer.Commerce.VirtualCurrency.Client.AddVirtualCurrency(virtualCurrencyId, amount, resultCallback)"))) 
				{
                    // The currency id "GM" is passed unchanged. The int the callback returns is
                    // stored as gems and shows in the label on the next draw.
                    VelbetixServer.Economy.VirtualCurrency.Client.AddVirtualCurrency("GM", this.currencyAmount, delegate(int result) 
                    {
                        this.gems = result;
                    });
				}
				
				if (GUILayout.Button(new GUIContent("Subtract", "VelbetixServer.Commerce.VirtualCurrency.Client.SubtractVirtualCurrency(virtualCurrencyId, amount, resultCallback)"))) 
				{
                    VelbetixServer.Economy.VirtualCurrency.Client.SubtractVirtualCurrency("GM", this.currencyAmount, delegate(int result) 
                    {
                        this.gems = result;
                    });
				}
			}
			GUILayout.EndHorizontal ();
			
			GUILayout.BeginHorizontal ();
			{
				GUILayout.Label ("Catalog Name:");
				this.catalogName = GUILayout.TextField (this.catalogName, GUILayout.Width(130f));
			}
			GUILayout.EndHorizontal ();
			
			GUILayout.BeginHorizontal ();
			{
				GUILayout.Label ("Store Name:");
				this.storeName = GUILayout.TextField (this.storeName, GUILayout.Width(130f));
			}
			GUILayout.EndHorizontal ();
			
			if (GUILayout.Button(new GUIContent("Get Store Items", "VelbetixServer.Commerce.Items.Client.GetStoreItems(catalogName, storeName, resultCallback)"))) 
			{
                // Catalog and store names are sent exactly as typed; empty strings are allowed.
                VelbetixServer.Economy.Items.Client.GetStoreItems(this.catalogName, this.storeName, delegate(List<StoreItem> result) 
                {
                    this.storeItems = result;
                });
			}
			
			if (GUILayout.Button(new GUIContent("Get Inventory Items", "VelbetixServer.Commerce.Items.Client.GetStoreItems(catalogName, storeName, resultCallback)"))) 
			{
                // Takes only a callback; the catalog and store fields play no part in this call.
                VelbetixServer.Economy.Items.Client.GetInventory(delegate(List<ItemInstance> result) 
                {
                    this.inventoryItems = result;
                });
			}
		}
		GUILayout.EndVertical ();
		
		GUILayout.BeginVertical ("box");
		{
			GUILayout.Label("Store Items", labelStyle);
			GUILayout.BeginHorizontal();
			{
				labelStyle.normal.textColor = Color.grey;
				GUILayout.Label("Id", labelStyle);
				GUILayout.Label("VC", labelStyle);
				GUILayout.Label(string.Empty, labelStyle);
				labelStyle.normal.textColor = Color.white;
			}
			GUILayout.EndHorizontal();
			foreach (StoreItem x in this.storeItems) 
			{
				GUILayout.BeginVertical("box");
				{
					GUILayout.BeginHorizontal ();
					{
						GUILayout.Label(x.ItemId, labelStyle, GUILayout.Width(130));

						// Items without virtual currency prices show only their ID.
						if(x.VirtualCurrencyPrices != null && x.VirtualCurrencyPrices.Count > 0)
						{
							GUILayout.BeginVertical();
							{
								// One Buy button per currency key, reading each price through its
								// key.
								foreach (string key in x.VirtualCurrencyPrices.Keys) 
								{
									var value = x.VirtualCurrencyPrices[key];
									GUILayout.BeginHorizontal ();
									{
										GUILayout.Label(key + ": " + value);
										if (GUILayout.Button(new GUIContent("Buy", "VelbetixServer.Commerce.Purchase.Client.Purchase(catalogName, storeName, itemId, price, virtualCurrency)"), GUILayout.Width(55))) 
										{ 
											// The price is cast to int and sent with its currency
											// key, together with the typed catalog and store
											// names.
											VelbetixServer.Economy.Purchase.Client.Purchase(this.catalogName, this.storeName, x.ItemId, (int)value, key);
										}
									}
									GUILayout.EndHorizontal ();
								}
							}
							GUILayout.EndVertical();
						}
					}
					GUILayout.EndHorizontal ();
				}
				GUILayout.EndVertical();
			}
		}
		GUILayout.EndVertical ();
		
		GUILayout.BeginVertical ("box");
		{
			GUILayout.Label("Inventory Items", labelStyle);
			GUILayout.BeginHorizontal();
			{
				labelStyle.normal.textColor = Color.grey;
				GUILayout.Label("Id", labelStyle, GUILayout.Width (130f));
				GUILayout.Label("Name", labelStyle);
				GUILayout.Label("Currency", labelStyle);
				labelStyle.normal.textColor = Color.white;
			}
			GUILayout.EndHorizontal();
			foreach (ItemInstance x in this.inventoryItems) 
			{
				GUILayout.BeginVertical("box");
				{
					GUILayout.BeginHorizontal ();
					{
						GUILayout.Label(x.ItemId, labelStyle, GUILayout.Width(130));
						GUILayout.Label(x.DisplayName, labelStyle);
						// Price and currency code are joined with a space into a single label.
						GUILayout.Label((x.UnitPrice).ToString() + " " + x.UnitCurrency, labelStyle);
					}
					GUILayout.EndHorizontal ();
				}
				GUILayout.EndVertical();
			}
		}
		GUILayout.EndVertical ();
	}
	
	/// <summary>
	/// Fetches title news and lists each item's title and body.
	/// </summary>
	void ContentClientGUI()
	{
		GUIStyle labelStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
		labelStyle.alignment = TextAnchor.MiddleCenter;		
		
		GUILayout.BeginVertical ("box");
		{
			if (GUILayout.Button(new GUIContent("Search for News", "VelbetixServer.Content.Client.GetNews(resultCallback)"))) 
			{
                VelbetixServer.Content.Client.GetNews(delegate(List<TitleNewsItem> result) 
                {
                    this.news = result;
                });
			}
		}
		GUILayout.EndVertical ();
		
		GUILayout.BeginVertical ("box");
		{
			GUILayout.Label ("News", labelStyle);
			GUILayout.BeginHorizontal ();
			{
				labelStyle.normal.textColor = Color.grey;
				GUILayout.Label ("Title", labelStyle);
				GUILayout.Label ("Body", labelStyle);
				labelStyle.normal.textColor = Color.white;
				
			}
			GUILayout.EndHorizontal ();
			foreach (TitleNewsItem n in this.news) 
			{
				GUILayout.BeginHorizontal ();
				{
					GUILayout.Label (n.Title, labelStyle);
					GUILayout.Label (n.Body, labelStyle);
				}
				GUILayout.EndHorizontal ();
			}
		}
		GUILayout.EndVertical ();
	}
	#endregion GUI

	#region Other Methods
   
	/// <summary>
	/// Pages that DoMyWindow switches on. None is the main menu.
	/// </summary>
	public enum GUIType
	{
		None,
		Login,
		Data,
		Statistic,
		Leaderboard,
		Purchase,
		User,
		Items,
		Content,
	};

	/// <summary>
	/// Has a single member, so the toolbar shows one tab and api stays 0.
	/// </summary>
	public enum APIType
	{
		Client,
	}

	/// <summary>
	/// Platforms checked by the login page buttons.
	/// </summary>
	public enum DeviceType
	{
		Editor,
		iOS,
		Android,
	};

    /// <summary>
    /// Draws the page title, the logged-in player ID (or a Login shortcut), the device name and,
    /// when showAPI is true, the API toolbar.
    /// </summary>
    void ShowBasicInfo(string title, bool showAPI = true)
    {
        GUIStyle labelStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
        labelStyle.alignment = TextAnchor.UpperCenter;
        int tempFontSize = labelStyle.fontSize;
        
        labelStyle.fontStyle = FontStyle.Bold;
        GUILayout.Label(title, labelStyle);

        GUILayout.BeginVertical("box");
        GUILayout.BeginHorizontal();
        GUILayout.Label("ClientID:");

		// While logged in, the ID is shown in a text field. Its return value is ignored, so edits
		// are not kept.
		if (VelbetixServer.Login.isLogged) 
		{
			GUILayout.TextField (VelbetixServer.Login.playFabID);
		} 
		else if (this.guiSelected != GUIType.Login) 
		{ 
			// The shortcut is hidden on the login page itself. Clicking it switches pages on the
			// next draw.
			if ( GUILayout.Button("Login", GUILayout.Width(60.0f))) 
				this.guiSelected = GUIType.Login;
		}
		GUILayout.FlexibleSpace();
		GUILayout.Label("Dev: " + this.device.ToString());

        GUILayout.EndHorizontal();
        GUILayout.EndVertical(); 

        if (showAPI)
        {
            // Toolbar returns the selected index, which is kept in api for SwitchAPI.
            this.api = GUILayout.Toolbar(this.api, System.Enum.GetNames(typeof(APIType)));
            GUILayout.Space(5);

            GUILayout.Label(((APIType)this.api).ToString(), labelStyle);
        }
    }

	/// <summary>
	/// Runs the delegate for the selected API.
	/// </summary>
	void SwitchAPI(System.Action client, System.Action server, System.Action admin)
	{
		// Any api value other than Client falls to default and draws nothing for the page body.
		switch ((APIType)this.api) 
		{
		case APIType.Client:
			{
				client();
				break;
			}
		default:
			break;
		}
	}
	#endregion
}
