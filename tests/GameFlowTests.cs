// Jobs J1-J8: start-up, log-in, nickname, main menu, options, a round, pause, game over; the host run with command scripts.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Runs the host program end to end through HostRun, feeds it text command scripts and checks what
/// it printed. Shows cuts the output into the text printed after each `show` command. InOrder
/// checks that pieces appear one after another. Round expands a compact move string into a script
/// that first runs Menu to reach the main menu. One HostRun keeps its prefs and server files across
/// its Run calls, so a second Run on the same host starts from what the first saved. Extra options
/// such as --offline, --prefs, --device and --seed are appended after HostRun's own arguments.
/// </summary>
public class GameFlowTests
{
    /// <summary>
    /// Accepts the privacy policy, lets 30 frames pass for log-in and loading, then sets and saves
    /// the name Alice. On a fresh host this ends at the main menu, as J3 checks step by step.
    /// </summary>
    const string Menu = "call ServerManager AcceptPrivacyPolicy\nframes 30\ncall ServerManager NameChanged Alice\ncall NamePanelUI SaveNameToServer\n";

    // What each `show` printed, in order.
    static List<string> Shows(string output) => output.Split("> show\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToList();

    // A round from the menu, as walked with its seed: a number runs that many frames; G start, R/L/U/D swipe, F tutorial button, S show, X restart.
    static string Round(string moves) => Menu + string.Join("\n", Regex.Matches(moves, @"\d+|[A-Z]").Select(m => m.Value switch
    {
        "G" => "call MainMenuPanelUI StartGame",
        "R" => "swipe right",
        "L" => "swipe left",
        "U" => "swipe up",
        "D" => "swipe down",
        "F" => "call GamePanelUI FinishCurrentTutorial",
        "S" => "show",
        "X" => "call GamePanelUI RestartGame",
        _ => "frames " + m.Value
    }));

    /// <summary>
    /// Fails unless each part is found after the end of the previous one. For output "ab", the
    /// parts "a","b" pass at positions 0 and 1, while "b","a" fail because the search for "a"
    /// starts at 2.
    /// </summary>
    static void InOrder(string output, params string[] parts)
    {
        int at = 0;
        foreach (string p in parts)
        {
            int i = output.IndexOf(p, at);
            Assert.True(i >= 0, p + " missing after position " + at);
            // Moving past the whole match keeps one occurrence from satisfying two equal parts in
            // a row.
            at = i + p.Length;
        }
    }

    /// <summary>
    /// Gives the command once per line, n times: Repeat("show", 2) is "show\nshow\n".
    /// </summary>
    static string Repeat(string command, int n) => string.Concat(Enumerable.Repeat(command + "\n", n));

    /// <summary>
    /// On a fresh host the privacy panel stays up through a 2 s wait until the policy is accepted,
    /// and accepting starts log-in. A second run on the same host skips the panel and fills the
    /// loading bar before the main menu.
    /// </summary>
    [Fact]
    public void J1_StartupAndPrivacy()
    {
        var host = new HostRun();
        string first = host.Run("frames 1\nshow\nwait 2\nshow\ncall ServerManager AcceptPrivacyPolicy\nshow\nshow\n" + Menu);
        var s = Shows(first);
        Assert.Contains("[Show] panel PrivacyPanelUI", s[0]);
        Assert.Contains("AcceptButton: \"Accept\"", s[0]);
        Assert.Contains("[Show] panel PrivacyPanelUI", s[1]);
        InOrder(first, "> call ServerManager AcceptPrivacyPolicy", "[Log] Login:");
        // The loading panel may appear in either of the two shows after accepting, so both are
        // joined before the check.
        Assert.Contains("[Show] panel LoadingPanelUI", s[2] + s[3]);

        // Same host, so the accepted policy is read back from the saved prefs.
        string second = host.Run("frames 1\n" + Repeat("show", 25));
        Assert.DoesNotContain("PrivacyPanelUI", second);
        Assert.Contains("[Show] panel LoadingPanelUI", second);
        Assert.Contains("Version: \"v1.0\"", second);
        // The printed values use a dot as decimal mark, so they are parsed with the invariant
        // culture whatever the machine locale.
        var bar = Regex.Matches(second, @"LoadSlider: value ([\d.]+)").Select(m => float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToList();
        // Comparing the list with its sorted copy asserts that the bar never moves backwards.
        Assert.Equal(bar.OrderBy(v => v), bar);
        // At least one reading between 0.2 and 0.9 shows the bar passing through intermediate
        // values rather than jumping to full.
        Assert.Contains(bar, v => v > 0.2f && v < 0.9f);
        Assert.Equal(1f, bar.Last());
        InOrder(second, "LoadSlider: value 1", "[Show] panel MainMenuPanelUI");
    }

    /// <summary>
    /// The log-in steps must print in this order, ending at the main menu.
    /// </summary>
    [Fact]
    public void J2_LogIn()
    {
        var host = new HostRun();
        InOrder(host.Run(Menu + "show"), "[Log] Login:", "[Log] TitlesData Loaded", "[Log] Completed!", "[Log] Catalog items gotten",
            "[Log] Invetory Gotten", "[Show] panel MainMenuPanelUI");
        // The same device with fresh local data logs into the same account: its saved data skips the name panel.
        string again = host.Run("call ServerManager AcceptPrivacyPolicy\nframes 30\nshow", $"--prefs \"{Path.Combine(host.Dir, "new.json")}\"");
        Assert.DoesNotContain("NamePanelUI", again);
        Assert.Contains("[Show] panel MainMenuPanelUI", again);
    }

    /// <summary>
    /// A first launch with no account cannot get past loading while offline and keeps retrying.
    /// Once an online run has made the account and name, a later offline launch logs the failed
    /// log-in but still reaches the menu.
    /// </summary>
    [Fact]
    public void LogIn_OfflineFirstLaunchRetriesEvery2s_LaterOfflineLaunchReachesMenu()
    {
        var host = new HostRun();
        string offline = host.Run("call ServerManager AcceptPrivacyPolicy\nframes 3\nshow\nwait 1.5\n" + Repeat("show", 20) + "wait 3\nshow", "--offline");
        var s = Shows(offline);
        Assert.Contains("ErrorText: \"Can't reach the server.\\nCheck your connection.\"", s[0]);
        Assert.Contains(s, x => x.Contains("ErrorText: \"Reconnecting...\""));
        Assert.Contains("[Show] panel LoadingPanelUI", s.Last());
        // Splitting at the last wait counts the errors before it: two by then, and a third only
        // after the extra 3 s.
        Assert.Equal(2, Regex.Matches(offline.Split("> wait 3")[0], "Login Error").Count);
        Assert.Equal(3, Regex.Matches(offline, "Login Error").Count);
        Assert.DoesNotContain("NamePanelUI", offline);

        // An online run on the same host creates the account and name that the later offline
        // launch needs.
        host.Run(Menu);
        string later = host.Run("frames 30\nshow", "--offline");
        Assert.Contains("Login Error", later);
        Assert.DoesNotContain("Reconnecting", later);
        Assert.DoesNotContain("NamePanelUI", later);
        Assert.Contains("[Show] panel MainMenuPanelUI", later);
    }

    [Fact]
    public void J3_Nickname()
    {
        // The name panel is shown before naming and the menu after the save.
        string output = new HostRun().Run("call ServerManager AcceptPrivacyPolicy\nframes 30\nshow\ncall ServerManager NameChanged Alice\ncall NamePanelUI SaveNameToServer\nshow");
        var s = Shows(output);
        Assert.Contains("[Show] panel NamePanelUI", s[0]);
        Assert.Contains("NameTitle: \"Choose your name\"", s[0]);
        Assert.Contains("[Log] The player's display name is now: Alice", output);
        Assert.Contains("[Show] panel MainMenuPanelUI", s[1]);
    }

    /// <summary>
    /// A first run on the default device claims Alice. Device B, with its own prefs file but the
    /// same server file, then tries an empty name, the taken Alice and finally Bob.
    /// </summary>
    [Fact]
    public void Nickname_EmptySendsNothing_TakenNameShowsErrorAndReenablesButton()
    {
        var host = new HostRun();
        host.Run(Menu);
        string output = host.Run("call ServerManager AcceptPrivacyPolicy\nframes 30\ncall NamePanelUI SaveNameToServer\nshow\n"
            + "call ServerManager NameChanged Alice\ncall NamePanelUI SaveNameToServer\nshow\ncall ServerManager NameChanged Bob\ncall NamePanelUI SaveNameToServer\nshow",
            $"--device B --prefs \"{Path.Combine(host.Dir, "b.json")}\"");
        var s = Shows(output);
        // Piece [1] is the output between the first and second save calls, which is what the save
        // with no name typed produced.
        string empty = output.Split("> call NamePanelUI SaveNameToServer")[1];
        Assert.DoesNotContain("[Error]", empty);
        Assert.DoesNotContain("display name", empty);
        Assert.Contains("[Show] panel NamePanelUI", s[0]);
        Assert.DoesNotContain("NameError", s[0]);
        Assert.DoesNotContain("disabled", s[0]);
        Assert.Contains("NameNotAvailable", output);
        Assert.Contains("[Show] panel NamePanelUI", s[1]);
        Assert.Contains("NameError: \"Something went wrong. Try again.\"", s[1]);
        Assert.DoesNotContain("SaveButton: disabled", s[1]);
        Assert.Contains("display name is now: Bob", output);
        Assert.Contains("[Show] panel MainMenuPanelUI", s[2]);
    }

    /// <summary>
    /// The online run only reaches the name panel without naming. The second run is offline and has
    /// no log-in, so saving a name must show the error and leave the button usable.
    /// </summary>
    [Fact]
    public void Nickname_NotLoggedInShowsErrorAndReenablesButton()
    {
        var host = new HostRun();
        host.Run("call ServerManager AcceptPrivacyPolicy\nframes 30");
        var s = Shows(host.Run("frames 30\ncall ServerManager NameChanged Zelda\ncall NamePanelUI SaveNameToServer\nshow", "--offline"));
        Assert.Contains("NameError: \"Something went wrong. Try again.\"", s[0]);
        Assert.DoesNotContain("SaveButton: disabled", s[0]);
    }

    /// <summary>
    /// Each sub-panel opens over the main menu and closes again. The last show, after all are
    /// closed, must contain none of their titles.
    /// </summary>
    [Fact]
    public void J4_MainMenu()
    {
        var s = Shows(new HostRun().Run(Menu + "show\ncall MainMenuPanelUI ShowOptionsPanel true\nshow\ncall MainMenuPanelUI ShowOptionsPanel false\n"
            + "call MainMenuPanelUI ShowRankingPanel true\nshow\ncall MainMenuPanelUI ShowRankingPanel false\n"
            + "call MainMenuPanelUI ShowPowerUpsPanel true\nshow\ncall MainMenuPanelUI ShowPowerUpsPanel false\nshow"));
        Assert.Contains("BestScore: \"0\"", s[0]);
        Assert.Contains("PlayButton: \"Play\"", s[0]);
        Assert.DoesNotContain("OptionsTitle", s[0]);
        Assert.Contains("OptionsTitle: \"Options\"", s[1]);
        Assert.Contains("RankTitle: \"Ranking\"", s[2]);
        Assert.DoesNotContain("OptionsTitle", s[2]);
        Assert.Contains("LifeText: \"+1 Life\"", s[3]);
        Assert.DoesNotContain("RankTitle", s[3]);
        foreach (string panel in new[] { "OptionsTitle", "RankTitle", "LifeText" })
        {
            Assert.DoesNotContain(panel, s[4]);
        }
        Assert.Contains("[Show] panel MainMenuPanelUI", s[4]);
    }

    /// <summary>
    /// Language, music and effects changes apply at once and survive into a new run on the same
    /// host.
    /// </summary>
    [Fact]
    public void J5_Options()
    {
        var host = new HostRun();
        var s = Shows(host.Run(Menu + "call MainMenuPanelUI ShowOptionsPanel true\ncall MainMenuPanelUI PlaySound Eat\nshow\n"
            + "call OptionsManager ChangeLanguage 1\ncall OptionsManager ChangeMusic 0.5\ncall OptionsManager ChangeFX 0\nwait 1\ncall MainMenuPanelUI PlaySound Eat\nshow"));
        Assert.Contains("LanguageDropdown: [English, Spanish] 0", s[0]);
        Assert.Contains("Mixer: Music 0, Effects 0", s[0]);
        Assert.Contains("playing Eat", s[0]);
        Assert.Contains("OptionsTitle: \"Opciones\"", s[1]);
        Assert.Contains("PlayButton: \"Jugar\"", s[1]);
        Assert.DoesNotContain("\"Options\"", s[1]);
        // -6.021 is 20·log10(0.5), the decibel value for half volume. Effects at 0 show -80, and
        // the Eat sound played after that is no longer reported.
        Assert.Contains("Mixer: Music -6.021, Effects -80", s[1]);
        Assert.DoesNotContain("playing Eat", s[1]);

        // This is a new run on the same host, so language and volumes are read back from prefs,
        // and the dropdown's own options are now in Spanish.
        string next = Shows(host.Run("frames 30\ncall MainMenuPanelUI ShowOptionsPanel true\nshow"))[0];
        Assert.Contains("LanguageDropdown: [Inglés, Español] 1", next);
        Assert.Contains("MusicSlider: value 0.5", next);
        Assert.Contains("FxSlider: value 0", next);
        Assert.Contains("Mixer: Music -6.021, Effects -80", next);
        Assert.Contains("OptionsTitle: \"Opciones\"", next);
    }

    [Fact]
    public void J6_PlayRound()
    {
        // "GS 43SR 14S" starts the game and shows, runs 43 frames and shows, then swipes right,
        // runs 14 frames and shows, giving s[0], s[1] and s[2].
        var s = Shows(new HostRun().Run(Round("GS 43SR 14S")));
        Assert.Contains("[Show] panel GamePanelUI", s[0]);
        Assert.Contains("AnimalRight/Animal(Clone)/Head: sprite KittyHead", s[0]);
        Assert.Contains("AnimalLeft/Animal(Clone)/Head: sprite BunnyHead", s[0]);
        Assert.Contains("FavouriteFoodRight/Food: sprite MilkshakeUI", s[0]);
        Assert.Contains("FavouriteFoodLeft/Food: sprite PancakeUI", s[0]);
        Assert.Contains("FoodSpawn/Food(Clone): sprite Milkshake", s[1]);
        Assert.Contains("TutorialMessage: \"Swipe the food to the animal that wants it\"", s[1]);
        Assert.Contains("Score: \"1\"", s[2]);
        Assert.Contains("Text: \"+1\"", s[2]);
        Assert.Contains("playing Eat", s[2]);
        Assert.DoesNotContain("TutorialMessage", s[2]);
    }

    [Fact]
    public void Tutorial_ServeWaitsForSideSwipe_DiscardingWantedFoodEndsGame()
    {
        // After 44 frames the tutorial is up. An up swipe leaves the message in place, and a right
        // swipe followed by 20 frames must end with the Discard sound and the game-over panel.
        var s = Shows(new HostRun().Run(Round("G 44SUSR 20S")));
        Assert.Contains("TutorialMessage: \"Swipe the food to the animal that wants it\"", s[0]);
        Assert.Contains("TutorialMessage", s[1]);
        Assert.DoesNotContain("TutorialMessage", s[2]);
        Assert.Contains("playing Discard", s[2]);
        Assert.Contains("GameOverTitle: \"Game Over\"", s[2]);
    }

    // Seed 4: Kitty explodes on the 4th food, the third explosion comes with the 11th, the Discard step on the 19th, Life on the 24th.
    [Fact]
    public void Round_ExplosionsShrinkPeriod_DiscardAndLifeSteps_HeartSpentThenWrongAnimalEndsGame()
    {
        // Each S in the move string produces one show, s[0] to s[12], and seed 4 fixes the food
        // order described above.
        var s = Shows(new HostRun().Run(Round("G 45R 56R 50L 50R 14S 20S 65R 50R 50L 50L 101L 50L 49SR 101SR 46R 47L 95R 95L 47L 47R "
            + "40SDSU14S 39R 47R 96L 88L 37SRSF20S 81S 40SL 20S"), "--seed 4"));
        // s[0] comes after the first explosion: a +5 pop-up, a score of 9 and the explosion sound.
        Assert.Contains("Text: \"+5\"", s[0]);
        Assert.Contains("Score: \"9\"", s[0]);
        Assert.Contains("playing StartExplode", s[0]);
        // After that explosion the right animal is the lion, asking for cake.
        Assert.Contains("AnimalRight/Animal(Clone)/Head: sprite LionHead", s[1]);
        Assert.Contains("FavouriteFoodRight/Food: sprite CakeUI", s[1]);
        // The bar shows the spawn period: 20 frames after a spawn it is at 1 - 20/51 with 1.7 s, at 1 - 20/48 once three animals exploded.
        Assert.Contains("TimeBar: fill 0.608", s[2]);
        Assert.Contains("TimeBar: fill 0.583", s[3]);
        // s[4] to s[6] come from "40SDSU14S": the discard message stays through the down swipe and
        // is gone after the up swipe.
        Assert.Contains("TutorialMessage: \"Swipe up to throw away food nobody wants\"", s[4]);
        Assert.Contains("TutorialMessage", s[5]);
        Assert.DoesNotContain("TutorialMessage", s[6]);
        Assert.Contains("Score: \"44\"", s[6]);
        // s[7] to s[9] come from "37SRSF20S": the Life message survives the right swipe and ends
        // once F presses the tutorial button, leaving a +1 Life pop-up and a heart.
        Assert.Contains("TutorialMessage: \"This power-up gives you an extra heart\"", s[7]);
        Assert.Contains("TutorialMessage", s[8]);
        Assert.DoesNotContain("TutorialMessage", s[9]);
        Assert.Contains("Text: \"+1 Life\"", s[9]);
        Assert.Contains("Heart(Clone): sprite Heart", s[9]);
        // Serving the wrong animal costs the heart instead of ending the game, and at that moment
        // no food is on the spawn point.
        Assert.Contains("playing Damaged", s[10]);
        Assert.DoesNotContain("Heart(Clone)", s[10]);
        Assert.DoesNotContain("FoodSpawn", s[10]);
        Assert.DoesNotContain("GameOverTitle", s[10]);
        Assert.Contains("FoodSpawn/Food(Clone): sprite Milkshake", s[11]);
        Assert.DoesNotContain("GameOverTitle", s[11]);
        // With no heart left, the next wrong serve ends the game at 58 points.
        Assert.Contains("GameOverTitle", s[12]);
        Assert.Contains("FinalScore: \"58<size=40%>pts\"", s[12]);
    }

    // The 24th food is a power-up: Points10 with seed 1, InstaExplode with seed 6, Life with seed 7.
    [Fact]
    public void PowerUps_Points10AndInstaExplode_LifeHeartSpentOnWrongAnimal()
    {
        // With the default seed 1, the power-up tutorial appears at 58 points and serving the
        // power-up adds 10, giving 68.
        var s = Shows(new HostRun().Run(Round("G 45R 56R 50L 50R 101L 50R 50L 101R 50R 102R 46R 47R 95L 47L 47R 47L 95R 47L 41DU 54R 96L 43L 89R 37SRF14S")));
        Assert.Contains("TutorialMessage: \"Give power-ups to an animal to get points\"", s[0]);
        Assert.Contains("Score: \"58\"", s[0]);
        Assert.Contains("Score: \"68\"", s[1]);
        Assert.Contains("Text: \"+10 Points\"", s[1]);

        // With seed 6, Boom and +5 take the score to 63, and the lion on the right is replaced by
        // a bunny in the next show.
        s = Shows(new HostRun().Run(Round("G 45R 56R 50R 101R 50L 50R 50L 50L 101R 102L 46R 47L 47R 41DU 54L 95L 47L 47R 95R 47L 96R 43R 89R 37SRF14S 20S"), "--seed 6"));
        Assert.Contains("TutorialMessage: \"This power-up makes an animal explode at once\"", s[0]);
        Assert.Contains("Text: \"Boom!\"", s[1]);
        Assert.Contains("Text: \"+5\"", s[1]);
        Assert.Contains("Score: \"63\"", s[1]);
        Assert.Contains("AnimalRight/Animal(Clone)/Head: sprite LionHead", s[1]);
        Assert.Contains("AnimalRight/Animal(Clone)/Head: sprite BunnyHead", s[2]);

        // With seed 7, a heart is held while the right animal wants cake and a milkshake waits.
        // After the next serve the heart is gone but the game goes on.
        s = Shows(new HostRun().Run(Round("G 45R 56L 50L 50R 50R 101R 50L 101L 50L 50L 102R 46R 95R 47L 47R 47L 47R 95R 47L 90DU 50L 44L 44L 83RF 49SR 20S"), "--seed 7"));
        Assert.Contains("Heart(Clone)", s[0]);
        Assert.Contains("FavouriteFoodRight/Food: sprite CakeUI", s[0]);
        Assert.Contains("FoodSpawn/Food(Clone): sprite Milkshake", s[0]);
        Assert.Contains("playing Damaged", s[1]);
        Assert.DoesNotContain("Heart(Clone)", s[1]);
        Assert.DoesNotContain("GameOverTitle", s[1]);
    }

    /// <summary>
    /// Five frames into the round PauseGame shows no pause panel, but after 30 more frames it does.
    /// The time bar then keeps its fill through a 2 s wait and the resume countdown of 3, 2, 1, and
    /// changes only once the countdown is gone.
    /// </summary>
    [Fact]
    public void J7_PauseResume()
    {
        var s = Shows(new HostRun().Run(Round("G 5") + "\ncall GamePanelUI PauseGame\nshow\nframes 30\ncall GamePanelUI PauseGame\nshow\nwait 2\nshow\n"
            + "call GamePanelUI ResumeGame\nshow\nwait 1.5\nshow\nwait 1\nshow\nwait 1\nshow"));
        Assert.Contains("[Show] panel GamePanelUI", s[0]);
        Assert.DoesNotContain("PauseTitle", s[0]);
        Assert.Contains("PauseTitle: \"Pause\"", s[1]);
        string bar = Regex.Match(s[1], @"TimeBar: fill [\d.]+").Value;
        // A failed match gives an empty string, which every later Contains would accept, so the
        // match must not be empty.
        Assert.NotEmpty(bar);
        Assert.Contains(bar, s[2]);
        Assert.DoesNotContain("TutorialMessage", s[2]);
        Assert.Contains("Timer: \"3\"", s[3]);
        Assert.DoesNotContain("PauseTitle", s[3]);
        Assert.Contains("Timer: \"2\"", s[4]);
        Assert.Contains("Timer: \"1\"", s[5]);
        Assert.Contains(bar, s[5]);
        Assert.DoesNotContain("Timer:", s[6]);
        Assert.DoesNotContain(bar, s[6]);
    }

    /// <summary>
    /// One right swipe scores 1 point, and after 4 s the game-over panel shows it as a new record
    /// and the statistic update is logged. Restart zeroes the score, and going home shows the new
    /// best.
    /// </summary>
    [Fact]
    public void J8_GameOver()
    {
        string output = new HostRun().Run(Round("G 45R") + "\nwait 4\nshow\ncall GamePanelUI RestartGame\nshow\ncall GamePanelUI GoHome\nshow");
        var s = Shows(output);
        Assert.Contains("GameOverTitle: \"Game Over\"", s[0]);
        Assert.Contains("FinalScore: \"1<size=40%>pts\"", s[0]);
        Assert.Contains("HighScore: \"New record!\"", s[0]);
        Assert.Contains("[Log] Player statistic(Highest Score) updated", output);
        Assert.Contains("Score: \"0\"", s[1]);
        Assert.DoesNotContain("GameOverTitle", s[1]);
        Assert.Contains("[Show] panel MainMenuPanelUI", s[2]);
        Assert.Contains("BestScore: \"1\"", s[2]);
    }

    /// <summary>
    /// The first game sets the record and the four restarts score 0 and show the old high score.
    /// Only the fifth game over asks for a rating, and the best score is then ranked under Alice
    /// and kept in a new run.
    /// </summary>
    [Fact]
    public void GameOver_HighScoreLine_RatePromptOnFifthDeath_BestScoreRankedAndKept()
    {
        var host = new HostRun();
        // Four restart-then-wait blocks, giving s[1] to s[4] after the first game's s[0].
        string deaths = string.Concat(Enumerable.Repeat("\ncall GamePanelUI RestartGame\nwait 4\nshow", 4));
        var s = Shows(host.Run(Round("G 45R") + "\nwait 4\nshow" + deaths + "\ncall GamePanelUI GoHome\ncall MainMenuPanelUI ShowRankingPanel true\nshow"));
        Assert.Contains("HighScore: \"New record!\"", s[0]);
        for (int i = 1; i < 5; i++)
        {
            Assert.Contains("FinalScore: \"0<size=40%>pts\"", s[i]);
            Assert.Contains("HighScore: \"High Score: 1<size=60%>pts\"", s[i]);
        }
        for (int i = 0; i < 4; i++)
        {
            Assert.DoesNotContain("RateText", s[i]);
        }
        Assert.Contains("RateText", s[4]);
        InOrder(s[5], "Top3Text", "Name: \"Alice\"", "Value: \"1pt\"");
        Assert.Contains("BestScore: \"1\"", Shows(host.Run("frames 30\nshow"))[0]);
    }
}
