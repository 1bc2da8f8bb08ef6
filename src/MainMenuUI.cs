/*
 * Runs the main menu: the best score, sub-panels toggled by buttons, options filled from the
 * language, options and audio managers, and the online leaderboard. When a logged-in player opens
 * the ranking panel, it requests the top 3 "Highest Score" entries and then 50 entries around the
 * player. It fills one container with a top-3 header, those rows, a second header and the nearby
 * rows. The creatingLeadeboard flag and CheckCreatingLeaderboard keep the loading text in step
 * with the pending request, whether it succeeds or fails.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class MainMenuUI : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI bestScore;
    [SerializeField]
    private GameObject optionsPanel;
    [SerializeField]
    private GameObject rankingPanel;
    [SerializeField]
    private GameObject powerUpsPanel;

    [Header("Options")]
    [SerializeField]
    private TMP_Dropdown languageDropdown;
    [SerializeField]
    private Slider musicSlider;
    [SerializeField]
    private Slider fxSlider;
    [SerializeField]
    private GameObject restorePurchasesObject;

    [Header("Leaderboard")]
    [SerializeField]
    private GameObject rankPrefab;
    [SerializeField]
    private Transform rankHighestContainer;
    [SerializeField]
    private Transform rankTotalContainer;
    [SerializeField]
    private TextMeshProUGUI loadingText;

    [SerializeField]
    private GameObject top3TextPrefab;
    [SerializeField]
    private GameObject rankTextPrefab;
    /// <summary>
    /// Hides restore purchases and refreshes the best score on every enable, so a new record shows
    /// on return from a game.
    /// </summary>
    private void OnEnable()
    {
        restorePurchasesObject.SetActive(false);
        UpdateUI();
    }

    // Use this for initialization
    void Start()
    {
        UpdateLanguage();
        UpdateMusicAndFx();
    }

    public void StartGame()
    {
        GameManager.Instance.StartGame();
    }

    public void ShowOptionsPanel(bool value)
    {
        optionsPanel.SetActive(value);
    }

    public void ShowRankingPanel(bool value)
    {
        if (value)
        {
            Debug.Log("ShowLeaderBoard");
            ShowLeaderboard();
        }

        rankingPanel.SetActive(value);
    }
    public void ShowPowerUpsPanel(bool value)
    {
        powerUpsPanel.SetActive(value);
    }

    private void UpdateUI()
    {
        bestScore.text = GameManager.Instance.maxScore.ToString();
    }

    /// <summary>
    /// Dropdown entries are the localized names of the available languages. The current language is
    /// found by comparing localized text, so if no entry matches, the dropdown value is left
    /// unchanged.
    /// </summary>
    private void UpdateLanguage()
    {
        languageDropdown.ClearOptions();
        List<string> langOptions = new List<string>(SingletonScriptableObject<LanguageManager>.Instance.GetLanguages());
        for (int i = 0; i < langOptions.Count; ++i)
        {
            langOptions[i] = SingletonScriptableObject<LanguageManager>.Instance.GetText(langOptions[i]);
        }

        languageDropdown.AddOptions(langOptions);
        string currentLanguage = SingletonScriptableObject<LanguageManager>.Instance.GetText(Enum.GetName(typeof(SystemLanguage), SingletonScriptableObject<LanguageManager>.Instance.selectedLanguage));

        for (int i = 0; i < langOptions.Count; ++i)
        {
            if (langOptions[i].Equals(currentLanguage))
            {
                languageDropdown.value = i;
                break;
            }
        }
    }

    /// <summary>
    /// The sliders take the stored music and effects values before AudioManager is told the values
    /// are set.
    /// </summary>
    private void UpdateMusicAndFx()
    {
        musicSlider.value = SingletonScriptableObject<OptionsManager>.Instance.musicValue;
        fxSlider.value = SingletonScriptableObject<OptionsManager>.Instance.fxValue;

        SingletonScriptableObject<AudioManager>.Instance.ValuesAreSet();
    }
    /// <summary>
    /// True only while a leaderboard request chain is pending; it controls whether the loading text
    /// is visible.
    /// </summary>
    private bool creatingLeadeboard = false;

    public void ShowLeaderboard()
    {
        // When not logged in, only a localized connection message is shown; no request is made and
        // the old rows stay.
        if (!VelbetixServer.Login.isLogged)
        {
            Debug.Log("no tamos logeados");
            loadingText.enabled = true;
            loadingText.text = SingletonScriptableObject<LanguageManager>.Instance.GetText("Server Connection");
        }
        else
        {
            Debug.Log("Check");
            CheckCreatingLeaderboard();
            Debug.Log("Childcound " + rankHighestContainer.childCount);
            CreateLeaderboard();
        }

    }

    /// <summary>
    /// The second request starts only after the first succeeds, so both lists are drawn together. A
    /// failure in either clears the flag and hides the loading text without adding rows.
    /// </summary>
    private void CreateLeaderboard()
    {
        Debug.Log("CReateLeaderboard");
        creatingLeadeboard = true;
        loadingText.enabled = true;
        CleanLeaderboard();

        SingletonScriptableObject<LeaderboardManager>.Instance.GetLeaderboardInfo("Highest Score", 3, (result) =>
        {
            SingletonScriptableObject<LeaderboardManager>.Instance.GetLeaderboardAroundPlayerInfo("Highest Score", 50, (users) =>
            {

                creatingLeadeboard = false;
                CheckCreatingLeaderboard();
                // Row order: top-3 header, top rows, second header, then the rows around the
                // player.
                Instantiate(top3TextPrefab, rankHighestContainer, false);
                foreach (LeaderboardManager.UserInfo u in result)
                {
                    Transform rank = Instantiate(rankPrefab, rankHighestContainer, false).transform;
                    rank.GetComponent<RankItemUI>().SetRank(u);
                }
                Instantiate(rankTextPrefab, rankHighestContainer, false);
                foreach (LeaderboardManager.UserInfo u in users)
                {
                    Transform rank = Instantiate(rankPrefab, rankHighestContainer, false).transform;
                    rank.GetComponent<RankItemUI>().SetRank(u);
                }

            }, () => { creatingLeadeboard = false; CheckCreatingLeaderboard(); });
        },
        () => { creatingLeadeboard = false; CheckCreatingLeaderboard(); });

        // Shows "Loading" while the flag is still set; if the callbacks have already run, this
        // hides the text instead.
        CheckCreatingLeaderboard();
    }

    private void CheckCreatingLeaderboard()
    {
        loadingText.enabled = creatingLeadeboard;
        if (creatingLeadeboard)
            loadingText.text = SingletonScriptableObject<LanguageManager>.Instance.GetText("Loading");

    }

    /// <summary>
    /// Destroys every child except the first in each container, counting down from the last.
    /// </summary>
    private void CleanLeaderboard()
    {
        for (int i = rankHighestContainer.childCount - 1; i >= 1; --i)
        {
            Destroy(rankHighestContainer.GetChild(i).gameObject);
        }
        for (int i = rankTotalContainer.childCount - 1; i >= 1; --i)
        {
            Destroy(rankTotalContainer.GetChild(i).gameObject);
        }
    }
}
