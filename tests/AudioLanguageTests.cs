// Audio (J22), localisation (J23) and achievements (J24) in the game scene, through the host.
using System;
using System.IO;
using System.Linq;
using Xunit;

public class AudioLanguageTests
{
    /// <summary>
    /// Script that most tests run first: it accepts the privacy policy, then enters and saves the
    /// name Alice, with frames run between the steps. Later asserts find the main menu labels,
    /// PlayButton and Sign, after it.
    /// </summary>
    const string FirstRun = @"
        frames 3
        call ServerManager AcceptPrivacyPolicy
        frames 30
        call ServerManager NameChanged Alice
        call NamePanelUI SaveNameToServer
        frames 5
        ";

    // The output of one typed command: from its echo to the next command's.
    static string After(string output, string command, int nth = 1)
    {
        // Prefixing a newline makes the first echo split like the rest: "> show\nA\n> call X\n= 1"
        // becomes ["", "show\nA", "call X\n= 1"], so each step starts with its command line.
        string[] steps = ("\n" + output).Split("\n> ");
        // A step matches only if the command is its whole first line, so "call AudioManager
        // FadeOutVolume Music 1" does not pick up "... Music 1 50". nth counts from 1, and
        // ElementAt throws when there are fewer matches.
        return steps.Where(s => s == command || s.StartsWith(command + "\n")).ElementAt(nth - 1);
    }

    [Fact]
    public void J22_Audio()
    {
        string output = new HostRun().Run(FirstRun + @"
            show
            call MainMenuPanelUI StartGame
            wait 2
            swipe right
            frames 14
            show");
        // The first show is taken in the menu, where Music must be playing. The second comes after
        // starting, one right swipe and 14 frames, and must report the Eat sound and a score of 1.
        Assert.Contains("Main Camera: playing Music", After(output, "show"));
        Assert.Contains("Main Camera: playing Eat", After(output, "show", 2));
        Assert.Contains("Score: \"1\"", After(output, "show", 2));
    }

    [Fact]
    public void Audio_EffectsMutedAtZeroMusicStillPlaysUnknownSounds()
    {
        string output = new HostRun().Run(FirstRun + @"
            call OptionsManager ChangeFX 0
            call MainMenuPanelUI PlaySound Eat
            call AudioManager Play Nope
            call AudioManager Stop Music
            call AudioManager Play Music
            show
            call OptionsManager ChangeFX 0.5
            call MainMenuPanelUI PlaySound Eat
            call AudioManager Play Nope
            call AudioManager Stop Music
            show");
        // muted is the first show, taken with effects at 0 and Music restarted after its Stop; on
        // is the second, taken with effects at 0.5 and Music stopped last.
        string muted = After(output, "show"), on = After(output, "show", 2);
        Assert.Contains("Main Camera: playing Music", muted);
        Assert.DoesNotContain("playing Eat", muted);
        // The unknown sound Nope logs its error only in the second block, so with effects at zero
        // an unknown name passes without an error.
        Assert.DoesNotContain("[Error]", After(output, "call AudioManager Play Nope"));
        Assert.Contains("[Error] No se encuentra el sonido \"Nope\" en el AudioManager.", After(output, "call AudioManager Play Nope", 2));
        Assert.Contains("Main Camera: playing Eat", on);
        Assert.DoesNotContain("playing Music", on);
    }

    [Fact]
    public void Audio_FadesAndSourcesRemoved()
    {
        string output = new HostRun().Run(@"
            " + FirstRun + @"
            call AudioManager FadeInVolume Music 1
            call AudioManager FadeOutVolume Music 1 50
            call AudioManager FadeOutVolume Music 1 50
            wait 1.5
            call AudioManager FadeOutVolume Music 1 50
            wait 1.5
            call AudioManager FadeOutVolume Music 1
            call AudioManager FadeInVolume Music 0.5
            wait 1
            call AudioManager FadeInVolume Music 1
            show
            call Main Camera ClearAudiosources
            show");
        // Warnings are matched by their exact Spanish text, so any change to the logged wording
        // breaks these asserts.
        const string atMin = "[Warning] Se está llamando un FadeOutVolumen con el volumen del clip ya al mínimo!";
        const string atMax = "[Warning] Se está llamando un FadeOutVolumen con el volumen del clip ya al máximo!";
        Assert.Contains(atMax, After(output, "call AudioManager FadeInVolume Music 1"));
        // The minimum warning appears on exactly one output line, in the plain FadeOutVolume Music
        // 1 step, so none of the three fades given 50 raises it.
        Assert.Single(output.Split('\n'), l => l == atMin);
        Assert.Contains(atMin, After(output, "call AudioManager FadeOutVolume Music 1"));
        // FadeInVolume Music 0.5, run right after the plain fade-out, raises no maximum warning,
        // while the later FadeInVolume Music 1 does, as the first one did.
        Assert.DoesNotContain(atMax, After(output, "call AudioManager FadeInVolume Music 0.5"));
        Assert.Contains(atMax, After(output, "call AudioManager FadeInVolume Music 1", 2));
        Assert.Contains("Main Camera: playing Music", After(output, "show"));
        // ClearAudiosources, called on the object named Main Camera, leaves no source playing at
        // the second show.
        Assert.DoesNotContain("Main Camera: playing", After(output, "show", 2));
    }

    [Fact]
    public void J23_Localisation()
    {
        // With --language Spanish passed as the second argument of Run, the show one frame in
        // already has the Spanish privacy text, and the menu after FirstRun has the Spanish
        // labels.
        string output = new HostRun().Run("frames 1\nshow\n" + FirstRun + "show", "--language Spanish");
        Assert.Contains("PrivacyText: \"Usamos tus datos para guardar tu progreso y mostrar anuncios.\\n¿Aceptas la política de privacidad?\"", After(output, "show"));
        string menu = After(output, "show", 2);
        Assert.Contains("PlayButton: \"Jugar\"", menu);
        Assert.Contains("Sign: \"Mejor puntuación\"", menu);
    }

    [Fact]
    public void Localisation_FallbackUnknownIdsAndLiveTexts()
    {
        string output = new HostRun().Run("frames 1\nshow\n" + FirstRun + @"
            call LanguageManager get_selectedLanguage
            call LanguageManager GetText PLAY
            call LanguageManager GetText Nope
            call OptionsManager ChangeLanguage 1
            show
            call MainMenuPanelUI StartGame
            wait 2
            call OptionsManager ChangeLanguage 0
            show", "--language French");
        // French has no language file, so the output opens with that error and the texts fall back
        // to English.
        Assert.StartsWith("[Error] No existe el fichero para el lenguaje: French", output);
        Assert.Contains("PrivacyText: \"We use your data to save your progress and show ads.\\nDo you accept the privacy policy?\"", After(output, "show"));
        Assert.Contains("= English", After(output, "call LanguageManager get_selectedLanguage"));
        Assert.Contains("= Play", After(output, "call LanguageManager GetText PLAY"));
        // Compared whole, the step holds only the echo, the missing-ID error and the answer, which
        // prints as Null.
        Assert.Equal("call LanguageManager GetText Nope\n[Error] No se ha encontrado la palabra con ID: Nope\n= Null", After(output, "call LanguageManager GetText Nope"));
        string spanish = After(output, "show", 2);
        Assert.Contains("PlayButton: \"Jugar\"", spanish);
        // After ChangeLanguage 1, PlayButton reads in Spanish while Sign still reads in English,
        // so not every text follows a language change.
        Assert.Contains("Sign: \"Best Score\"", spanish);
        // The tutorial button shown in the game keeps the Spanish "Cerrar" after ChangeLanguage 0.
        Assert.Contains("TutorialOkButton: \"Cerrar\"", After(output, "show", 3));
    }

    // Saved achievement data of an earlier version: five potions made, seven not yet reported to the ranking.
    static HostRun WithSavedAchievements()
    {
        var host = new HostRun();
        // Writes the prefs file before the host's first run. Each value is itself a JSON string,
        // hence the doubled escapes, and DataManager's entry holds only the current UTC ticks.
        File.WriteAllText(host.Prefs, "{\"DataManager+UserData\": \"{\\\"ticks\\\":" + DateTime.UtcNow.Ticks + "}\", "
            + "\"AchievementManager+UserData\": \"{\\\"potionsCreated\\\":5,\\\"potionsForRanking\\\":7}\"}");
        return host;
    }

    [Fact]
    public void J24_Achievements()
    {
        var host = WithSavedAchievements();
        string first = host.Run(FirstRun + @"
            call AchievementManager LoadOnlyAchievements
            call AchievementManager CompleteAchievement 1
            call AchievementManager CompleteAchievement 0
            call AchievementManager IsAchivementToBeCompleted
            pause");
        // Both ids complete the first time, after which IsAchivementToBeCompleted answers False.
        // The saved data keeps potionsCreated at 5 and lists the ids as [0,1], although 1 was
        // completed first.
        Assert.Contains("= True", After(first, "call AchievementManager CompleteAchievement 1"));
        Assert.Contains("= True", After(first, "call AchievementManager CompleteAchievement 0"));
        Assert.Contains("= False", After(first, "call AchievementManager IsAchivementToBeCompleted"));
        Assert.Contains("\\\"potionsCreated\\\":5", File.ReadAllText(host.Prefs));
        Assert.Contains("\\\"idsCompleted\\\":[0,1]", File.ReadAllText(host.Prefs));
        // A second Run of the same host reads the prefs file written by the first, so after
        // loading again neither id can be completed a second time.
        string second = host.Run(@"
            frames 40
            call AchievementManager LoadOnlyAchievements
            call AchievementManager CompleteAchievement 0
            call AchievementManager CompleteAchievement 1");
        Assert.Contains("= False", After(second, "call AchievementManager CompleteAchievement 0"));
        Assert.Contains("= False", After(second, "call AchievementManager CompleteAchievement 1"));
    }

    [Fact]
    public void Achievements_GroupingOnceRankingAndDescriptions()
    {
        string output = WithSavedAchievements().Run(FirstRun + @"
            call AchievementManager IsAchivementToBeCompleted
            call AchievementManager CompleteAchievement 0
            call AchievementManager LoadOnlyAchievements
            call AchievementManager IsAchivementToBeCompleted
            call AchievementManager CompleteAchievement 0
            call AchievementManager CompleteAchievement 0
            call AchievementManager GetPotionsMadeForRanking
            call AchievementManager GetPotionsMadeForRanking
            call AchievementManager GetAchievementDescription POTIONS_CREATED
            call AchievementManager GetAchievementDescription MISSIONS_COMPLETED");
        // Answer takes the first line after the command's echo, so each Assert.Equal checks the
        // reply alone.
        string Answer(string command, int nth = 1) => After(output, "call AchievementManager " + command, nth).Split('\n')[1];
        // Before LoadOnlyAchievements nothing is pending and id 0 cannot be completed. After it,
        // both calls answer True, and id 0 completes only once.
        Assert.Equal("= False", Answer("IsAchivementToBeCompleted"));
        Assert.Equal("= False", Answer("CompleteAchievement 0"));
        Assert.Equal("= True", Answer("IsAchivementToBeCompleted", 2));
        Assert.Equal("= True", Answer("CompleteAchievement 0", 2));
        Assert.Equal("= False", Answer("CompleteAchievement 0", 3));
        // Reading the ranking count returns the saved 7 and resets it, so the second read gives 0.
        Assert.Equal("= 7", Answer("GetPotionsMadeForRanking"));
        Assert.Equal("= 0", Answer("GetPotionsMadeForRanking", 2));
        // A known type yields its title and sprite name, while MISSIONS_COMPLETED yields null.
        Assert.Equal("= {type=POTIONS_CREATED, title=Achievement Potions, sprite=AchievementPotions}", Answer("GetAchievementDescription POTIONS_CREATED"));
        Assert.Equal("= null", Answer("GetAchievementDescription MISSIONS_COMPLETED"));
    }
}
