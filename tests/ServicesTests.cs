// Host-process tests of jobs J9-J21: ads, ranking, save and sync, title data, shop, coupons, sharing, analytics, panels.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Each test runs command scripts in a host process through HostRun. Running the same HostRun again
/// acts as a relaunch that keeps its prefs and server files, and --offline or --prefs change a
/// single launch.
/// </summary>
public class ServicesTests
{
    /// <summary>
    /// One more full round: restart, let three frames pass, then end the game at once.
    /// </summary>
    const string Again = "call GamePanelUI RestartGame\nframes 3\ncall GameManager GameOver\n";

    // First launch to the menu; with game, a first round that ends at the serve tutorial with a wrong swipe.
    static string Start(bool game = true) => "call ServerManager AcceptPrivacyPolicy\nframes 5\nwait 1\ncall ServerManager NameChanged Alice\n"
        + "call NamePanelUI SaveNameToServer\nframes 3\n" + (game ? "call MainMenuPanelUI StartGame\nwait 3\nswipe left\nwait 2\n" : "");

    /// <summary>
    /// For example, Repeat(Again, 2) plays two more rounds.
    /// </summary>
    static string Repeat(string s, int n) => string.Concat(Enumerable.Repeat(s, n));

    // What the n-th run of a command printed (its echo line included).
    static string Part(string o, string command, int n = 1)
    {
        // The search for the n-th echo starts just after the previous hit. The trailing newline in
        // the pattern keeps a command from matching a longer one that starts with the same text.
        int i = -1;
        for (int k = 0; k < n; k++)
        {
            i = o.IndexOf("> " + command + "\n", i + 1);
            Assert.True(i >= 0, "no run " + n + " of " + command + " in:\n" + o);
        }
        // The section ends at the next command echo, or at the end of the output. The result keeps
        // its own echo line, so an output-free call returns the echo alone.
        int end = o.IndexOf("\n> ", i + 1);
        return o.Substring(i, (end < 0 ? o.Length : end) - i);
    }

    // A new server seeded from playfab-seed.json, then edited.
    static void Seed(HostRun h, Action<JsonObject> edit)
    {
        // The seed file is read from the test output folder. The new state holds only Title plus
        // whatever edit adds, so writing it replaces any accounts left by earlier runs.
        var state = new JsonObject { ["Title"] = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "playfab-seed.json"))) };
        edit(state);
        File.WriteAllText(h.Server, state.ToJsonString());
    }

    /// <summary>
    /// Both values are JSON text, stored as strings under the title data keys.
    /// </summary>
    static void TitleData(HostRun h, string gameManager, string leaderboard = null) => Seed(h, s =>
    {
        s["Title"]["TitleData"]["GameManager+TitleData"] = gameManager;
        if (leaderboard != null)
        {
            s["Title"]["TitleData"]["LeaderboardManager+TitleData"] = leaderboard;
        }
    });

    [Fact]
    public void J9_ExtraLife()
    {
        // Start ends at the life-up offer. A watched video resumes the game without a game-over
        // title, food spawns again within 1.5 s, and the next GameOver shows the title with no
        // life-up button.
        var o = new HostRun().Run(Start() + "show\ncall GamePanelUI ShowRewardedVideo\nframes 3\nshow\nwait 1.5\nshow\ncall GameManager GameOver\nshow");
        Assert.Contains("LifeUpButton", Part(o, "show"));
        Assert.Contains("[Ads] Rewarded video watched", Part(o, "call GamePanelUI ShowRewardedVideo"));
        Assert.DoesNotContain("GameOverTitle", Part(o, "show", 2));
        Assert.Contains("FoodSpawn/Food(Clone)", Part(o, "show", 3));
        Assert.Contains("GameOverTitle", Part(o, "show", 4));
        Assert.DoesNotContain("LifeUpButton", Part(o, "show", 4));
    }

    [Fact]
    public void ExtraLife_NeedsALoadedFullyWatchedVideo_OncePerGame()
    {
        // With no fill, no video loads: the call prints nothing beyond its echo and the button
        // stays.
        var o = new HostRun().Run("set AdsStandIn.NoFill true\n" + Start() + "call GamePanelUI ShowRewardedVideo\nframes 3\nshow");
        Assert.Equal("> call GamePanelUI ShowRewardedVideo", Part(o, "call GamePanelUI ShowRewardedVideo"));
        Assert.Contains("LifeUpButton", Part(o, "show"));
        // An early close gives no life and keeps the button. A full watch uses it, so after that
        // game's GameOver the button is gone, and it returns after the next round.
        o = new HostRun().Run(Start() + "set AdsStandIn.CloseNextVideoEarly true\ncall GamePanelUI ShowRewardedVideo\nframes 3\nshow\n"
            + "call GamePanelUI ShowRewardedVideo\nframes 3\ncall GameManager GameOver\nshow\n" + Again + "show");
        Assert.Contains("[Ads] Rewarded video closed early", Part(o, "call GamePanelUI ShowRewardedVideo"));
        Assert.Contains("LifeUpButton", Part(o, "show"));
        Assert.Contains("[Ads] Rewarded video watched", Part(o, "call GamePanelUI ShowRewardedVideo", 2));
        Assert.DoesNotContain("LifeUpButton", Part(o, "show", 2));
        Assert.Contains("LifeUpButton", Part(o, "show", 3));
    }

    [Fact]
    public void Ads_AfterANoFillLongerThanARetry_LoadAgain()
    {
        // The no-fill lasts 3 s; once fill is back, both ad kinds must report loaded within 5 s.
        var o = new HostRun().Run("set AdsStandIn.NoFill true\nwait 3\nset AdsStandIn.NoFill false\nwait 5\n"
            + "call GoogleAdsManager IsInterstitalLoaded\ncall GoogleAdsManager IsRewardBasedVideoLoaded");
        Assert.Contains("= True", Part(o, "call GoogleAdsManager IsInterstitalLoaded"));
        Assert.Contains("= True", Part(o, "call GoogleAdsManager IsRewardBasedVideoLoaded"));
    }

    [Fact]
    public void J10_Interstitials()
    {
        // Start's round is not counted here: the two Again rounds give GameOver calls 1 and 2, and
        // the three later ones give calls 3 to 5. Only call 2 shows the house ad, and call 5 shows
        // an interstitial.
        var o = new HostRun().Run(Start() + Repeat(Again, 2) + "frames 2\nshow\ncall GoogleAdsManager GetBannerHeight\ncall OurAdPanel ShowStore\n"
            + "call GoogleAdsManager GetBannerHeight\n" + Repeat(Again, 3));
        // The group captures the house ad sprite's name before its language suffix, which is also
        // the id passed to the store link.
        string id = Regex.Match(Part(o, "show"), @"AdImage: sprite (\S+)English").Groups[1].Value;
        Assert.Contains(id, new[] { "com.example.burgergame", "com.example.pizzagame" });
        Assert.DoesNotContain("[Ads]", Part(o, "call GameManager GameOver", 1) + Part(o, "call GameManager GameOver", 3) + Part(o, "call GameManager GameOver", 4));
        Assert.Contains("VelbetixAdsShown", Part(o, "call GameManager GameOver", 2));
        // The banner height reads 0 while the house ad is up and 150 after ShowStore.
        Assert.Contains("= 0", Part(o, "call GoogleAdsManager GetBannerHeight"));
        Assert.Contains("[OpenURL] market://details?id=" + id + "\n", Part(o, "call OurAdPanel ShowStore"));
        Assert.Contains("= 150", Part(o, "call GoogleAdsManager GetBannerHeight", 2));
        Assert.Contains("[Ads] Interstitial shown", Part(o, "call GameManager GameOver", 5));
        Assert.DoesNotContain("VelbetixAdsShown", Part(o, "call GameManager GameOver", 5));
    }

    [Fact]
    public void HouseAd_ClickedOneIsNotPickedAgain_EvenAfterRelaunch()
    {
        var h = new HostRun();
        // With these values a house ad appears after each of the first two rounds in this test.
        TitleData(h, "{\"gamesWithoutAd\":1,\"adsNeededToShowOurs\":1}");
        // Spanish is the launch language, so sprite names end in Spanish. The first ad is clicked
        // through ShowStore, and the second is only closed, so it opens no URL.
        var o = h.Run(Start() + "frames 2\nshow\ncall OurAdPanel ShowStore\n" + Again + "frames 2\nshow\ncall OurAdPanel Close", "--language Spanish");
        string first = Regex.Match(Part(o, "show"), @"AdImage: sprite (\S+)Spanish").Groups[1].Value;
        string second = Regex.Match(Part(o, "show", 2), @"AdImage: sprite (\S+)Spanish").Groups[1].Value;
        Assert.NotEqual("", first);
        Assert.NotEqual("", second);
        Assert.NotEqual(first, second);
        Assert.DoesNotContain("[OpenURL]", Part(o, "call OurAdPanel Close"));
        // After a relaunch the first round's house ad is the unclicked one from the last run, and
        // the following round gets an interstitial and no house ad.
        o = h.Run("wait 2\ncall MainMenuPanelUI StartGame\nwait 1.2\ncall GameManager GameOver\nframes 2\nshow\ncall OurAdPanel ShowStore\n" + Again + "frames 2\nshow");
        Assert.Contains("AdImage: sprite " + second, Part(o, "show"));
        Assert.Contains("[Ads] Interstitial shown", Part(o, "call GameManager GameOver", 2));
        Assert.DoesNotContain("AdImage", Part(o, "show", 2));
    }

    [Fact]
    public void HouseAd_GoesIntoTheGamePanelShownAgainAfterAnotherPanelClosed()
    {
        var h = new HostRun();
        TitleData(h, "{\"gamesWithoutAd\":1,\"adsNeededToShowOurs\":1}");
        // The ad is closed, the player goes home, the menu is loaded, and escape is pressed twice.
        // Starting a new round must then still show the house ad without a NullReferenceException.
        var o = h.Run(Start() + "call OurAdPanel Close\ncall GamePanelUI GoHome\ncall ResourceManager LoadMenu MainMenu\ncall ResourceManager ManagePanel MainMenuPanelUI\n"
            + "key escape\nkey escape\n"
            + "call ResourceManager ManagePanel MainMenuPanelUI\ncall MainMenuPanelUI StartGame\nwait 1.2\ncall GameManager GameOver\nframes 2\nshow");
        Assert.DoesNotContain("NullReferenceException", o);
        Assert.Contains("AdImage", Part(o, "show"));
    }

    /// <summary>
    /// Accounts get ids P0, P1 and so on in the order given, each with one Highest Score statistic
    /// at version 0.
    /// </summary>
    static void Players(HostRun h, params (string name, int score)[] players) => Seed(h, s =>
    {
        s["LastId"] = 100;
        s["Accounts"] = new JsonArray(players.Select((p, i) => (JsonNode)new JsonObject
        {
            ["PlayFabId"] = "P" + i,
            ["DisplayName"] = p.name,
            ["Statistics"] = new JsonArray(new JsonObject { ["Name"] = "Highest Score", ["Version"] = 0, ["Value"] = p.score })
        }).ToArray());
    });

    [Fact]
    public void J11_Ranking()
    {
        var h = new HostRun();
        // Four seeded players score 40 down to 10, so the new player, with 0, ranks fifth.
        Players(h, ("Zoe", 40), ("Yan", 30), ("Xia", 20), ("Wes", 10));
        var o = h.Run(Start(false) + "call MainMenuPanelUI ShowRankingPanel true\nframes 2\nshow\ncall MainMenuPanelUI ShowRankingPanel false\n"
            + "call MainMenuPanelUI ShowRankingPanel true\nframes 2\nshow");
        // Rows keeps the listing lines from the Top 3 header up to the close button, trimmed and
        // joined with |.
        string Rows(int n) => string.Join("|", Part(o, "show", n).Split('\n').SkipWhile(l => !l.Contains("Top3Text"))
            .TakeWhile(l => !l.Contains("RankingCloseButton")).Select(l => l.Trim()));
        // The top three come first, then the around-you list from first to fifth, with the
        // player's own row marked by the RankUser sprite.
        Assert.Equal("Top3Text(Clone): \"Top 3\"|Position: \"1º\"|Name: \"Zoe\"|Value: \"40pt\"|Position: \"2º\"|Name: \"Yan\"|Value: \"30pt\"|"
            + "Position: \"3º\"|Name: \"Xia\"|Value: \"20pt\"|RankText(Clone): \"Around you\"|Position: \"1º\"|Name: \"Zoe\"|Value: \"40pt\"|"
            + "Position: \"2º\"|Name: \"Yan\"|Value: \"30pt\"|Position: \"3º\"|Name: \"Xia\"|Value: \"20pt\"|Position: \"4º\"|Name: \"Wes\"|Value: \"10pt\"|"
            + "RankItem(Clone): sprite RankUser|Position: \"5º\"|Name: \"Alice\"|Value: \"0pt\"", Rows(1));
        // Only the first opening fetches the leaderboard; the second, within the refresh time,
        // fetches nothing and shows the same rows.
        Assert.Contains("LeaderboardAroundPlayer(Highest Score) gotten", Part(o, "call MainMenuPanelUI ShowRankingPanel true"));
        Assert.DoesNotContain("gotten", Part(o, "call MainMenuPanelUI ShowRankingPanel true", 2));
        Assert.Equal(Rows(1), Rows(2));
    }

    [Fact]
    public void Ranking_RefreshTimeFromTitleData_OfflineShowsServerConnection()
    {
        var h = new HostRun();
        // With refreshTime 0, the second opening fetches again. An offline relaunch then shows the
        // no-connection text and no rows.
        TitleData(h, "{}", "{\"refreshTime\":0}");
        var o = h.Run(Start(false) + "call MainMenuPanelUI ShowRankingPanel true\ncall MainMenuPanelUI ShowRankingPanel true");
        Assert.Contains("Leaderboard(Highest Score) gotten", Part(o, "call MainMenuPanelUI ShowRankingPanel true", 2));
        o = h.Run("wait 2\ncall MainMenuPanelUI ShowRankingPanel true\nshow", "--offline");
        Assert.Contains("LoadingText: \"No connection to the server\"", Part(o, "show"));
        Assert.DoesNotContain("RankItem", Part(o, "show"));
    }

    [Fact]
    public void J12_SaveAndSync()
    {
        var h = new HostRun();
        // The right swipe scores 1 point; then music is set to 0.4 and language 1. Pause is where
        // the saves and the server update are logged.
        var o = h.Run(Start(false) + "call MainMenuPanelUI StartGame\nwait 3\nswipe right\nwait 1\ncall GameManager GameOver\ncall GamePanelUI GoHome\n"
            + "call OptionsManager ChangeMusic 0.4\ncall OptionsManager ChangeLanguage 1\npause\nresume");
        string pause = Part(o, "pause");
        Assert.Contains("Guardado GameManager+UserData", pause);
        Assert.Contains("Guardado OptionsManager+UserData", pause);
        Assert.Contains("Successfully updated user data", pause);
        Assert.Contains("\\\"musicValue\\\":0.4", File.ReadAllText(h.Prefs));
        string other = Path.Combine(h.Dir, "other.json");
        // A fresh prefs file forces the launch to take its data from the server: best score 1,
        // music 0.4, the Spanish play label, and a game count that goes on to 2.
        o = h.Run("call ServerManager AcceptPrivacyPolicy\nwait 2\nshow\ncall OptionsManager get_musicValue\ncall MainMenuPanelUI StartGame\nwait 1.2\n"
            + "call GameManager GameOver", "--prefs " + other);
        Assert.Contains("[Show] panel MainMenuPanelUI", Part(o, "show"));
        Assert.Contains("BestScore: \"1\"", Part(o, "show"));
        Assert.Contains("PlayButton: \"Jugar\"", Part(o, "show"));
        Assert.Contains("= 0.4", Part(o, "call OptionsManager get_musicValue"));
        Assert.Contains("GamesPlayed {games=2}", Part(o, "call GameManager GameOver"));
    }

    [Fact]
    public void DataManager_NewerBackendWins_OlderLoses()
    {
        var h = new HostRun();
        // Trace of the runs. The default prefs save 0.3. Prefs b read 0.3 from the server and set
        // 0.7. The default prefs then take 0.7 as the newer value. An offline run sets 0.2 locally
        // only.
        string b = "--prefs " + Path.Combine(h.Dir, "b.json");
        h.Run(Start(false) + "call OptionsManager ChangeMusic 0.3");
        var o = h.Run("call ServerManager AcceptPrivacyPolicy\nwait 2\ncall OptionsManager get_musicValue\ncall OptionsManager ChangeMusic 0.7", b);
        Assert.Contains("= 0.3", Part(o, "call OptionsManager get_musicValue"));
        o = h.Run("wait 2\ncall OptionsManager get_musicValue");
        Assert.Contains("= 0.7", Part(o, "call OptionsManager get_musicValue"));
        h.Run("wait 2\ncall OptionsManager ChangeMusic 0.2", "--offline");
        var prefs = JsonNode.Parse(File.ReadAllText(h.Prefs));
        // Moving the stored DataManager ticks an hour ahead makes the local copy newer than the
        // server's. The next run keeps 0.2, and prefs b then receive 0.2 as well.
        prefs["DataManager+UserData"] = "{\"ticks\":" + DateTime.UtcNow.AddHours(1).Ticks + "}";
        File.WriteAllText(h.Prefs, prefs.ToJsonString());
        o = h.Run("wait 2\ncall OptionsManager get_musicValue");
        Assert.Contains("= 0.2", Part(o, "call OptionsManager get_musicValue"));
        o = h.Run("wait 2\ncall OptionsManager get_musicValue", b);
        Assert.Contains("= 0.2", Part(o, "call OptionsManager get_musicValue"));
    }

    // The time bar's fill in what show printed.
    static float Fill(string show) =>
        float.Parse(Regex.Match(show, @"TimeBar: fill ([\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);

    [Fact]
    public void J13_TitleData()
    {
        var h = new HostRun();
        // initialPeriod 3 sets the range the time bar's fill is checked against. gamesWithoutAd 1
        // puts a house ad on the first GameOver and an interstitial on the second. Leaderboard
        // version 2 is stored on the player's statistic.
        TitleData(h, "{\"gamesWithoutAd\":1,\"initialPeriod\":3}", "{\"version\":2}");
        var o = h.Run(Start(false) + "call MainMenuPanelUI StartGame\nwait 1.5\nshow\ncall GameManager GameOver\n" + Again);
        Assert.InRange(Fill(Part(o, "show")), 0.8f, 0.9f);
        Assert.Contains("VelbetixAdsShown", Part(o, "call GameManager GameOver"));
        Assert.Contains("[Ads] Interstitial shown", Part(o, "call GameManager GameOver", 2));
        var stat = JsonNode.Parse(File.ReadAllText(h.Server))["Accounts"][0]["Statistics"][0];
        Assert.Equal(2, (int)stat["Version"]);
    }

    [Fact]
    public void TitleData_NoPlagiarismStartsWithTwoDifferentRandomAnimals()
    {
        var h = new HostRun();
        // With doWePlagiarize false, the round starts with two animals whose head sprites differ.
        TitleData(h, "{\"doWePlagiarize\":false}");
        var o = h.Run(Start(false) + "call MainMenuPanelUI StartGame\nwait 1.5\nshow");
        var heads = Regex.Matches(Part(o, "show"), @"Animal(Left|Right)/Animal\(Clone\)/Head: sprite (\w+)").Select(m => m.Groups[2].Value).ToList();
        Assert.Equal(2, heads.Count);
        Assert.NotEqual(heads[0], heads[1]);
        Assert.DoesNotContain("NullReferenceException", o);
    }

    [Fact]
    public void TitleData_FailedLoadKeepsTheStoredCopy()
    {
        // The first run stores title data with initialPeriod 3. Seed then empties the server's
        // title data and drops its accounts. The second run logs No keys, yet its time bar still
        // falls in the same range.
        var h = new HostRun();
        TitleData(h, "{\"initialPeriod\":3}");
        h.Run(Start(false));
        Seed(h, s => s["Title"]["TitleData"] = new JsonObject());
        var o = h.Run(Start(false) + "call MainMenuPanelUI StartGame\nwait 1.5\nshow");
        Assert.Contains("No keys", o);
        Assert.InRange(Fill(Part(o, "show")), 0.8f, 0.9f);
    }

    [Fact]
    public void J14_ShopLoading()
    {
        var h = new HostRun();
        // A coins_100 item is added to the main catalog with payout and store ids in its custom
        // data, and it is listed in the shop store.
        Seed(h, s =>
        {
            s["Title"]["Catalogs"]["main"]["Items"].AsArray().Add(new JsonObject
            {
                ["ItemId"] = "coins_100", ["ItemClass"] = "Coins", ["Consumable"] = new JsonObject { ["UsageCount"] = 1 },
                ["CustomData"] = "{\"Payout\":{\"_quantity\":100,\"_type\":1,\"_subtype\":\"coins\"},\"IDs\":{\"GooglePlay\":\"com.example.coins100\"}}"
            });
            s["Title"]["Catalogs"]["main"]["Stores"]["shop"].AsArray().Add(new JsonObject { ["ItemId"] = "coins_100" });
        });
        string script = "wait 2\ncall ShopManager get_loaded\ncall IAPManager GetProductPrice remove_ads\ncall IAPManager GetProductPrice com.example.coins100\n"
            + "call IAPManager GetProductPrice gift_box";
        var o = h.Run(Start(false) + script);
        // Online, both remove_ads and the Google Play id of the new item get a price, while
        // gift_box gets none. Offline, the shop is not loaded and no price is known.
        Assert.Contains("= True", Part(o, "call ShopManager get_loaded"));
        Assert.Contains("= $0.99", Part(o, "call IAPManager GetProductPrice remove_ads"));
        Assert.Contains("= $0.99", Part(o, "call IAPManager GetProductPrice com.example.coins100"));
        Assert.Contains("= NULL", Part(o, "call IAPManager GetProductPrice gift_box"));
        o = h.Run(script, "--offline");
        Assert.Contains("= False", Part(o, "call ShopManager get_loaded"));
        Assert.Contains("= NULL", Part(o, "call IAPManager GetProductPrice remove_ads"));
    }

    [Fact]
    public void J16_RedeemCode()
    {
        // An unknown code is refused and leaves removeAds false. The NOADS code sets removeAds and
        // hides the button, and redeeming it a second time is refused.
        var o = new HostRun().Run(Start(false) + "call ShopManager RedeemCode NOPE-1\ncall ShopManager get_removeAds\ncall ShopManager RedeemCode NOADS-4F7K2Q\n"
            + "call ShopManager get_removeAds\nshow\ncall ShopManager RedeemCode NOADS-4F7K2Q");
        Assert.Contains("CouponCodeNotFound", Part(o, "call ShopManager RedeemCode NOPE-1"));
        Assert.Contains("= False", Part(o, "call ShopManager get_removeAds"));
        Assert.Contains("= True", Part(o, "call ShopManager get_removeAds", 2));
        Assert.DoesNotContain("RemoveAdsButton", Part(o, "show"));
        Assert.Contains("CouponAlreadyRedeemed", Part(o, "call ShopManager RedeemCode NOADS-4F7K2Q", 2));
    }

    [Fact]
    public void Coupon_NotLoggedInChangesNothing_RemovedAdsStayRemoved()
    {
        var h = new HostRun();
        h.Run(Start(false));
        // Offline, the redeem prints nothing and changes nothing.
        var o = h.Run("wait 2\ncall ShopManager RedeemCode NOADS-4F7K2Q\ncall ShopManager get_removeAds", "--offline");
        Assert.Equal("> call ShopManager RedeemCode NOADS-4F7K2Q", Part(o, "call ShopManager RedeemCode NOADS-4F7K2Q"));
        Assert.Contains("= False", Part(o, "call ShopManager get_removeAds"));
        // Back online, the code is redeemed, and six rounds then show no ad of any kind.
        o = h.Run("wait 2\ncall ShopManager RedeemCode NOADS-4F7K2Q\ncall MainMenuPanelUI StartGame\nwait 1.2\ncall GameManager GameOver\n" + Repeat(Again, 5));
        Assert.Contains("Coupen redeemed", o);
        Assert.DoesNotContain("[Ads]", o);
        Assert.DoesNotContain("VelbetixAdsShown", o);
        // The flag, the zero banner and the hidden button survive an offline relaunch.
        o = h.Run("wait 2\ncall ShopManager get_removeAds\ncall GoogleAdsManager GetBannerHeight\nshow", "--offline");
        Assert.Contains("= True", Part(o, "call ShopManager get_removeAds"));
        Assert.Contains("= 0", Part(o, "call GoogleAdsManager GetBannerHeight"));
        Assert.DoesNotContain("RemoveAdsButton", Part(o, "show"));
    }

    [Fact]
    public void Coupon_ForAnotherItemKeepsAdsRemoved()
    {
        var h = new HostRun();
        // Redeeming a gift code after the ad code keeps ads removed, and the server file records
        // gift_box.
        var o = h.Run(Start(false) + "call ShopManager RedeemCode NOADS-4F7K2Q\ncall ShopManager RedeemCode GIFT-8R3M5T\ncall ShopManager get_removeAds\nshow");
        Assert.Contains("= True", Part(o, "call ShopManager get_removeAds"));
        Assert.DoesNotContain("RemoveAdsButton", Part(o, "show"));
        Assert.Contains("gift_box", File.ReadAllText(h.Server));
    }

    [Fact]
    public void J17_Banner()
    {
        var o = new HostRun().Run(Start(false) + "call GoogleAdsManager GetBannerHeight\ncall GoogleAdsManager HideBanner\ncall GoogleAdsManager GetBannerHeight\n"
            + "call GoogleAdsManager ShowBanner\ncall GoogleAdsManager GetBannerHeight\ncall ShopManager RedeemCode NOADS-4F7K2Q\n"
            + "call GoogleAdsManager GetBannerHeight\ncall GoogleAdsManager ShowBanner\ncall GoogleAdsManager GetBannerHeight");
        // The second line of each section is the call's result. The expected heights are 150, then
        // 0 after hiding, 150 after showing, 0 after the coupon, and still 0 after ShowBanner.
        var heights = Enumerable.Range(1, 5).Select(i => Part(o, "call GoogleAdsManager GetBannerHeight", i).Split('\n')[1]);
        Assert.Equal(new[] { "= 150", "= 0", "= 150", "= 0", "= 0" }, heights);
    }

    [Fact]
    public void J18_UnityAdsVideo()
    {
        var o = new HostRun().Run("frames 2\ncall UnityAdsManager RewardVideo life\nset Advertisement.StandInResult Skipped\ncall UnityAdsManager RewardVideo life\n"
            + "set Advertisement.StandInResult Failed\ncall UnityAdsManager RewardVideo life");
        string[] parts = Enumerable.Range(1, 3).Select(i => Part(o, "call UnityAdsManager RewardVideo life", i)).ToArray();
        Assert.Contains("[Callback] reward", parts[0]);
        Assert.DoesNotContain("[Callback] skipped", parts[0]);
        Assert.Contains("[Callback] skipped", parts[1]);
        Assert.DoesNotContain("[Callback] reward", parts[1]);
        Assert.Contains("[Error] The ad failed to be shown.", parts[2]);
        Assert.Contains("[Callback] skipped", parts[2]);
        Assert.DoesNotContain("[Callback] reward", parts[2]);
    }

    [Fact]
    public void J19_ShareRateFollow()
    {
        var h = new HostRun();
        // One served point appears, URL-encoded, in the share text. Only the first SocialFollow 0
        // opens a URL. Two NotRateApp calls and one RateApp leave the r and rt values that the
        // prefs check expects.
        var o = h.Run(Start(false) + "call MainMenuPanelUI StartGame\nwait 3\nswipe right\nwait 1\ncall GameManager GameOver\ncall GamePanelUI ShareOnTwitter\n"
            + "call ServerManager SocialFollow 0\ncall ServerManager SocialFollow 0\ncall OptionsManager OpenURL https://www.example.com/studio\n"
            + "call ServerManager NotRateApp\ncall ServerManager NotRateApp\ncall ServerManager RateApp");
        Assert.Contains("[OpenURL] http://twitter.com/home?status=@GameStudio I%20served%201%20points%20of%20food%21%20Can%20you%20beat%20me%3F\n", Part(o, "call GamePanelUI ShareOnTwitter"));
        Assert.Contains("[OpenURL] https://twitter.com/gamestudio", Part(o, "call ServerManager SocialFollow 0"));
        Assert.DoesNotContain("[OpenURL]", Part(o, "call ServerManager SocialFollow 0", 2));
        Assert.Contains("[OpenURL] https://www.example.com/studio", Part(o, "call OptionsManager OpenURL https://www.example.com/studio"));
        Assert.Contains("[OpenURL] market://details?id=com.example.restaurantgame", Part(o, "call ServerManager RateApp"));
        Assert.Contains("\\\"r\\\":true,\\\"rt\\\":3", File.ReadAllText(h.Prefs));
    }

    [Fact]
    public void RatePrompt_NotRateKeepsAsking_RateAppStopsIt_KeptForNextLaunch()
    {
        var h = new HostRun();
        const string hide = "call RatePanel SetActive false\n";
        // The rate panel is hidden before each check, so a later show reveals only a newly raised
        // prompt. It returns five rounds after NotRateApp but not after RateApp.
        var o = h.Run(Start() + Repeat(Again, 4) + hide + "call ServerManager NotRateApp\n" + Repeat(Again, 5) + "show\n" + hide
            + "call ServerManager RateApp\n" + Repeat(Again, 5) + "show");
        Assert.Contains("RateText", Part(o, "show"));
        Assert.DoesNotContain("RateText", Part(o, "show", 2));
        // Game count: Start's round is 1, and the 4 + 5 + 5 Again rounds bring it to 15. The
        // relaunch adds one round and four more, giving 20.
        o = h.Run("wait 2\ncall MainMenuPanelUI StartGame\nwait 1.2\ncall GameManager GameOver\n" + Repeat(Again, 4) + "show");
        Assert.Contains("GamesPlayed {games=20}", o);
        Assert.DoesNotContain("RateText", Part(o, "show"));
    }

    [Fact]
    public void J20_Analytics()
    {
        var h = new HostRun();
        TitleData(h, "{\"gamesWithoutAd\":1,\"adsNeededToShowOurs\":1}");
        var o = h.Run(Start() + "call OurAdPanel ShowStore\ncall GamePanelUI ShowRewardedVideo\nframes 3\nset AdsStandIn.CloseNextVideoEarly true\n"
            + "call GameManager GameOver\ncall GamePanelUI ShowRewardedVideo\nframes 3\ncall GamePanelUI ShareOnTwitter\ncall ServerManager SocialFollow 0\n"
            + "call OptionsManager OpenURL https://www.facebook.com/gamestudio\ncall ServerManager RateApp");
        // Which house ad is shown is random, so HouseAd1 and HouseAd2 are both mapped to HouseAd
        // before the events are compared in order.
        string[] events = o.Split('\n').Where(l => l.StartsWith("[Analytics]")).Select(l => Regex.Replace(l, "HouseAd[12]", "HouseAd")).ToArray();
        Assert.Equal(new[]
        {
            "[Analytics] GamesPlayed {games=1}", "[Analytics] VelbetixAdsShown {name=HouseAd}", "[Analytics] VelbetixAdsClicked {name=HouseAd}",
            "[Analytics] VideoRequested {video_type=Life Up Video}", "[Analytics] VideoRequested {video_type=Life Up Video}",
            "[Analytics] GamesPlayed {games=2}", "[Analytics] VelbetixAdsShown {name=HouseAd}",
            "[Analytics] VideoRequested {video_type=Life Up Video}", "[Analytics] Share {tag=Points}", "[Analytics] SocialMediaClicked {type=Twitter}",
            "[Analytics] SocialMediaClicked {type=facebook/gamestudio}", "[Analytics] Rated {}"
        }, events);
    }

    [Fact]
    public void J21_PanelsAndBackKey()
    {
        const string panel = "call ResourceManager GetCurrentPanel\n";
        var o = new HostRun().Run(Start(false) + "key escape\n" + panel + "call MainMenuPanelUI ShowOptionsPanel true\n"
            + "call ResourceManager ManagePanel MainMenuPanelUI\n" + panel + "call ResourceManager ManagePanel MainMenuPanelUI\nshow\n"
            + "call ResourceManager LoadMenu MainMenu\nkey escape\n" + panel + "key escape\n" + panel + "show\n"
            + "call ResourceManager ManagePanel DailyRewardPanel\n" + panel + "show\nkey escape\n" + panel
            + "call ResourceManager LoadMenu LoadMenu\ncall ResourceManager ManagePanel MainMenuPanelUI\nkey escape\n" + panel);
        // Each entry is the line printed right after the n-th GetCurrentPanel echo; "= " is an
        // empty result.
        var panels = Enumerable.Range(1, 7).Select(i => Part(o, panel.Trim(), i).Split('\n')[1]);
        Assert.Equal(new[] { "= MainMenuPanelUI", "= ", "= ", "= ExitPanel", "= DailyRewardPanel", "= DailyRewardPanel", "= MainMenuPanelUI" }, panels);
        Assert.Contains("OptionsTitle", Part(o, "show"));
        Assert.Contains("ExitText", Part(o, "show", 2));
        Assert.DoesNotContain("ExitText", Part(o, "show", 3));
    }

    [Fact]
    public void Panels_UnknownNamesLogTheirErrors()
    {
        var o = new HostRun().Run(Start(false) + "call ResourceManager ManagePanel NoSuchPanel\ncall ResourceManager LoadMenu NoSuchMenu\n"
            + "call ResourceManager ManagePanel MainMenuPanelUI\nshow");
        // The unknown panel and menu names log their errors. Afterwards MainMenuPanelUI still
        // opens with no NullReferenceException.
        Assert.Contains("[Error] Error: El panel cargado no existe (NoSuchPanel)", o);
        Assert.Contains("[Error] Error: El menu cargado no existe (NoSuchMenu)", o);
        Assert.DoesNotContain("NullReferenceException", o);
        Assert.Contains("[Show] panel MainMenuPanelUI", Part(o, "show"));
    }
}
