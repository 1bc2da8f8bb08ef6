/*
 * Drives the in-game HUD and its overlay panels. In Start it subscribes to GameManager events that
 * refresh the score text, the health icons and a food-spawn countdown bar, and it shows the
 * game-over panel when the game ends. UI buttons call the public methods for pausing, the
 * three-second resume countdown, restarting, going home, sharing and a rewarded-video extra life.
 * While any tutorial step is unfinished, it also listens to food and swipe events, freezes time
 * with a prompt for the matching step, and unfreezes once the required action arrives. The step in
 * progress lives in GameManager.Instance.currentTutorial, which both finishing handlers read.
 */
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class GameUI : MonoBehaviour
{

    [SerializeField]
    private GameObject pausePanel;
    [SerializeField]
    private GameObject gameoverPanel;
    [SerializeField]
    private GameObject timerPanel;
    [SerializeField]
    private TextMeshProUGUI timer;
    [SerializeField]
    private Image timeToSpawnFoodSlider;
    /// <summary>
    /// Set true only by SetTimeToSpawnSlider and false on game over, so Update never divides by
    /// maxTimeToSpawn before the first spawn has set it.
    /// </summary>
    private bool canCountDown = false;
    [SerializeField]
    private TextMeshProUGUI currentScore;
    [SerializeField]
    private TextMeshProUGUI gameoverScore;
    [SerializeField]
    private TextMeshProUGUI highScore;
    [SerializeField]
    private GameObject healthPrefab;
    [SerializeField]
    private RectTransform healthContainer;
    [SerializeField]
    private GameObject ratePanel;
    [SerializeField]
    private GameObject lifeUpButton;

    /// <summary>
    /// One tutorial step from GameManager.tutorialsInfo: tutoText is a language key, triggerText is
    /// an animator trigger, and requiredAction is the swipe that completes the step, where None
    /// means only the public FinishCurrentTutorial completes it.
    /// </summary>
    [System.Serializable]
    public class TutorialStepInfo
    {
        public int id;
        public enum TutorialType { Serve, Discard, PUPoints, PUInmunity, PULifeUp }
        public TutorialType tutoType;
        public SwipeController.DraggedDirection requiredAction;
        public string tutoText = string.Empty;
        public string triggerText = string.Empty;
        public bool tutoCompleted = false;
    }
    [Header("Tutorial")]
    [SerializeField]
    private TextMeshProUGUI tutorialMessage;
    [SerializeField]
    private Animator tutorialAnim;
    [SerializeField]
    private GameObject tutorialPanel;

    /// <summary>
    /// Allows one rewarded-video extra life per game: LifeUp clears it and every onGameStarted sets
    /// it again.
    /// </summary>
    private bool canLifeUp = true;
    private float timeToSpawn;
    private float maxTimeToSpawn;
    /// <summary>
    /// Removes every handler Start might have added; removing the tutorial handlers does no harm
    /// when Start skipped them because all steps were already done.
    /// </summary>
    private void OnDestroy()
    {
        FoodController.onFoodSet -= CheckTutorial;
        SwipeController.onSwipeDone -= FinishCurrentTutorial;

        GameManager.Instance.onFoodSpawned -= SetTimeToSpawnSlider;
        GameManager.Instance.onScoreAdded -= UpdateScore;
        GameManager.Instance.onGameOver -= GameOver;
        GameManager.Instance.onGameStarted -= ResetCanLifeUp;
        GameManager.Instance.onGameStarted -= ClearHealth;
        GameManager.Instance.onHealthGained -= SetHealthUI;
    }
    private void Start()
    {
        // Tutorial listeners are attached only while some step is incomplete, so a player who
        // finished them all gets no food or swipe checks.
        if (!AreAllTutorialsCompleted())
        {
            FoodController.onFoodSet += CheckTutorial;
            SwipeController.onSwipeDone += FinishCurrentTutorial;
        }
        GameManager.Instance.onFoodSpawned += SetTimeToSpawnSlider;
        GameManager.Instance.onScoreAdded += UpdateScore;
        GameManager.Instance.onGameOver += GameOver;
        GameManager.Instance.onGameStarted += ResetCanLifeUp;
        GameManager.Instance.onGameStarted += ClearHealth;
        GameManager.Instance.onHealthGained += SetHealthUI;
    }

    /// <summary>
    /// Runs on every enable, and before Start on the first one, so the HUD always reappears with
    /// its panels hidden and the score at 0.
    /// </summary>
    private void OnEnable()
    {
        pausePanel.SetActive(false);
        SetGameOverPanel(false);
        tutorialPanel.SetActive(false);
        UpdateScore(0);
    }

    private void Update()
    {
        if (canCountDown)
        {
            // Example: after a spawn with value 2, one second later the bar is 1 / 2 = 0.5 full.
            timeToSpawn -= Time.deltaTime;
            timeToSpawnFoodSlider.fillAmount = timeToSpawn / maxTimeToSpawn;
        }
    }

    public void PauseGame()
    {
        if (GameManager.Instance.CanPause())
        {
            GameManager.Instance.PauseGame();
            pausePanel.SetActive(true);
        }
    }
    public void ResumeGame()
    {
        pausePanel.SetActive(false);
        // The game is resumed by the coroutine when the countdown ends, not here.
        StartCoroutine(ResumeGameTimer());
    }

    /// <summary>
    /// Shows 3, 2 and 1 for one second each, then resumes; WaitForSecondsRealtime counts unscaled
    /// time, so the countdown advances even when Time.timeScale is 0.
    /// </summary>
    private IEnumerator ResumeGameTimer()
    {
        timerPanel.SetActive(true);
        int time = 3;
        while (time > 0)
        {
            timer.text = time.ToString();
            timer.GetComponent<Animator>().SetTrigger("Enter");
            yield return new WaitForSecondsRealtime(1);
            --time;
        }
        timerPanel.SetActive(false);
        GameManager.Instance.ResumeGame();

    }
    public void RestartGame()

    {
        SetGameOverPanel(false);
        GameManager.Instance.RestartGame();
    }

    /// <summary>
    /// The extra-life button's visibility is refreshed only when the panel opens, so it reflects
    /// whether a life-up was already used this game.
    /// </summary>
    private void SetGameOverPanel(bool value)
    {
        if (value)
        {
            lifeUpButton.SetActive(canLifeUp);
        }
        gameoverPanel.SetActive(value);
    }
    private void GameOver()
    {
        // Stops the spawn countdown and leaves the bar full.
        canCountDown = false;
        timeToSpawnFoodSlider.fillAmount = 1;
        gameoverScore.text = GameManager.Instance.currentScore.ToString() + "<size=40%>pts";
        // When the score beats lastScore, the localized "Record" text is shown; otherwise the
        // localized high-score line with maxScore is shown. The "<size=..%>" parts are TextMeshPro
        // rich-text tags that shrink the "pts" suffix.
        highScore.text = GameManager.Instance.currentScore > GameManager.Instance.lastScore ? SingletonScriptableObject<LanguageManager>.Instance.GetText("Record") : SingletonScriptableObject<LanguageManager>.Instance.GetText("High Score") + ": " + GameManager.Instance.maxScore + "<size=60%>pts";
        highScore.color = gameoverScore.color = GameManager.Instance.currentScore > GameManager.Instance.lastScore ? Color.red : Color.black;
        // The rate prompt appears only if the player has not rated yet and GameManager allows it.
        if (!ServerManager.isRated && GameManager.Instance.canRate())
        {
            ratePanel.SetActive(true);
        }
        SetGameOverPanel(true);
    }
    public void GoHome()
    {
        GameManager.Instance.HideGame();
        pausePanel.SetActive(false);
        SingletonScriptableObject<ResourceManager>.Instance.ManagePanel("MainMenuPanelUI");
    }

    private void UpdateScore(int value)
    {
        currentScore.text = value.ToString();
    }

    public void ShowRewardedVideo()
    {
        // LifeUp is passed as the reward callback, so it runs only when the ad manager grants the
        // reward.
        SingletonScriptableObject<GoogleAdsManager>.Instance.ShowRewardBasedVideo(LifeUp, "Life Up Video");
    }
    private void LifeUp()
    {
        // Clearing the flag hides the extra-life button at the next game over until a new game
        // starts.
        canLifeUp = false;
        SetGameOverPanel(false);
        GameManager.Instance.LifeUp();
    }
    private void ResetCanLifeUp()
    {
        canLifeUp = true;
    }
    private void ClearHealth()
    {
        // Walks backward from the last child; with 3 icons it destroys indices 2, 1 and 0.
        for (int i = healthContainer.childCount; i > 0; --i)
        {
            Destroy(healthContainer.GetChild(i - 1).gameObject);
        }
    }

    public delegate void OnPowerUpUIAction(PowerUp.PowerUpType t);
    public static OnPowerUpUIAction onPowerUpInstantiated;
    private void SetTimeToSpawnSlider(float value)
    {
        canCountDown = true;
        timeToSpawnFoodSlider.fillAmount = 1;
        maxTimeToSpawn = value;
        timeToSpawn = value;
    }

    /// <summary>
    /// Moves the icon count at most one step toward GameManager.Instance.health per event. With 3
    /// icons and health 2, the last icon is destroyed; with 1 icon and health 3, only one icon is
    /// added; equal counts change nothing.
    /// </summary>
    private void SetHealthUI()
    {
        int childCount = healthContainer.childCount;
        if (childCount > GameManager.Instance.health && healthContainer.childCount > 0)
        {
            Destroy(healthContainer.GetChild(healthContainer.childCount - 1).gameObject);
        }
        else if (childCount < GameManager.Instance.health)
        {
            Instantiate(healthPrefab, healthContainer, false);
        }
    }

    public void ShareOnTwitter()
    {
        // The "*points*" placeholder in the localized message is replaced with the current score.
        SingletonScriptableObject<ServerManager>.Instance.ShareOnTwitter(SingletonScriptableObject<LanguageManager>.Instance.GetText("Twitter").Replace("*points*", GameManager.Instance.currentScore.ToString()), "Points");
    }

    /// <summary>
    /// Freezes game time until a matching swipe or the button finishes the step; the step is stored
    /// in GameManager so both finishing handlers see the same one.
    /// </summary>
    private void SetTutorial(TutorialStepInfo tutInfo)
    {
        GameManager.Instance.currentTutorial = tutInfo;
        Time.timeScale = 0;
        tutorialPanel.SetActive(true);
        tutorialMessage.text = SingletonScriptableObject<LanguageManager>.Instance.GetText(GameManager.Instance.currentTutorial.tutoText);
        tutorialAnim.SetTrigger(GameManager.Instance.currentTutorial.triggerText);
    }

    /// <summary>
    /// Button path: it completes only steps whose requiredAction is None and leaves steps that need
    /// a swipe to the swipe handler.
    /// </summary>
    public void FinishCurrentTutorial()
    {
        if (!GameManager.Instance.currentTutorial.requiredAction.Equals(SwipeController.DraggedDirection.None))
            return;

        GameManager.Instance.currentTutorial.tutoCompleted = true;
        tutorialAnim.SetTrigger("Reset");
        tutorialPanel.SetActive(false);
        Time.timeScale = 1;
    }
    private void FinishCurrentTutorial(SwipeController.DraggedDirection dir)
    {
        if (GameManager.Instance.currentTutorial != null && !GameManager.Instance.currentTutorial.tutoCompleted)
        {
            // A Right or Left swipe also satisfies RightOrLeft. Example: required RightOrLeft with
            // dir Left completes the step, while required Right with dir Left is ignored.
            if (dir.Equals(GameManager.Instance.currentTutorial.requiredAction) || ((dir.Equals(SwipeController.DraggedDirection.Right) || dir.Equals(SwipeController.DraggedDirection.Left)) && GameManager.Instance.currentTutorial.requiredAction.Equals(SwipeController.DraggedDirection.RightOrLeft)))
            {
                GameManager.Instance.currentTutorial.tutoCompleted = true;
                tutorialAnim.SetTrigger("Reset");
                tutorialPanel.SetActive(false);
                Time.timeScale = 1;
            }
        }
    }

    /// <summary>
    /// Picks the step from the spawned food: food some animal wants gives Serve, other regular food
    /// gives Discard, and a power-up maps Life, Points10 and InstaExplode to their steps while
    /// other types show none. Completed steps are never shown again.
    /// </summary>
    private void CheckTutorial(FoodInfo fInfo)
    {
        if (SingletonScriptableObject<AnimalsManager>.Instance.AnyAnimalWantThisFood(fInfo))
        {
            TutorialStepInfo tuto = Array.Find(GameManager.Instance.tutorialsInfo, tut => tut.tutoType.Equals(TutorialStepInfo.TutorialType.Serve));
            if (!tuto.tutoCompleted)
            {
                SetTutorial(tuto);
            }
        }
        else if (!fInfo.isPowerUp)
        {
            TutorialStepInfo tuto = Array.Find(GameManager.Instance.tutorialsInfo, tut => tut.tutoType.Equals(TutorialStepInfo.TutorialType.Discard));
            if (!tuto.tutoCompleted)
            {
                SetTutorial(tuto);
            }
        }
        else
        {
            TutorialStepInfo tuto;
            switch (fInfo.powerUpType)
            {
                case PowerUp.PowerUpType.Life:
                    tuto = Array.Find(GameManager.Instance.tutorialsInfo, tut => tut.tutoType.Equals(TutorialStepInfo.TutorialType.PULifeUp));
                    break;
                case PowerUp.PowerUpType.Points10:
                    tuto = Array.Find(GameManager.Instance.tutorialsInfo, tut => tut.tutoType.Equals(TutorialStepInfo.TutorialType.PUPoints));
                    break;
                case PowerUp.PowerUpType.InstaExplode:
                    tuto = Array.Find(GameManager.Instance.tutorialsInfo, tut => tut.tutoType.Equals(TutorialStepInfo.TutorialType.PUInmunity));
                    break;
                default:
                    tuto = null;
                    break;
            }
            if (tuto != null && !tuto.tutoCompleted)
            {
                SetTutorial(tuto);
            }
        }
    }
    /// <summary>
    /// Returns true for an empty tutorialsInfo array.
    /// </summary>
    private bool AreAllTutorialsCompleted()
    {
        foreach (TutorialStepInfo tuto in GameManager.Instance.tutorialsInfo)
        {
            if (!tuto.tutoCompleted)
                return false;
        }
        return true;
    }
}
