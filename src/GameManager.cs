/*
 * Runs one round-based game session. It subscribes to static events from the animal, food and data
 * managers, turns them into score, health and pop-up text, and raises its own delegates so
 * listeners can react. StartGame plays the scenario "Enter" animation, then resets round state and
 * starts a repeating SpawnFood invoke whose period shrinks as animals explode. GameOver either
 * uses up a health point or ends the round and may show an interstitial. Saved user progress and
 * title-wide tuning arrive through DataManager callbacks and overwrite the inspector defaults;
 * Time.timeScale is set explicitly by every pause, resume, end and restart path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ValdaTro;
using UnityEngine;
using UnityEngine.Serialization;
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake; a second instance destroys its own GameObject.
    /// </summary>
    public static GameManager Instance;
    /// <summary>
    /// onScoreAdded receives the new running total, while onGameOverPoints receives the death count
    /// rather than a score.
    /// </summary>
    public delegate void OnScoreAction(int value);
    public OnScoreAction onScoreAdded;
    public OnScoreAction onGameOverPoints;

    public delegate void OnGameAction();
    /// <summary>
    /// Fired on every write to health, including decrements and the reset to 0, not only on gains.
    /// </summary>
    public OnGameAction onHealthGained;
    public OnGameAction onGameStarted;
    public OnGameAction onGameOver;

    /// <summary>
    /// onFoodSpawned receives the spawn period in seconds that is in force after the tick.
    /// </summary>
    public delegate void OnSpawnAction(float time);
    public OnSpawnAction onFoodSpawned;

    [Header("Comida")]
    [SerializeField] private GameObject foodPrefab;
    [SerializeField] private GameObject powerUpPrefab;
    [SerializeField] private Transform foodSpawnPoint;
    [Header("Dificultad")]
    [SerializeField] private float initialPeriod = 2;
    /// <summary>
    /// The spawn interval starts at initialPeriod and drops by this amount each time animalsToStep
    /// animals have exploded; LoadTitleData may replace all four values.
    /// </summary>
    [SerializeField] private float decreasePerStep = 0.1f;
    [SerializeField] private float minimumPeriod = 1;
    [SerializeField] private int animalsToStep = 10;
    [Header("Animales")]
    [SerializeField] private GameObject animalPrefab;
    [SerializeField] private Transform animalLeftSpawnpoint;
    [SerializeField] private Transform animalRightSpawnpoint;
    /// <summary>
    /// Current spawn interval in seconds; reset to initialPeriod on each start or restart and
    /// reused by LifeUp so a continued game keeps its difficulty.
    /// </summary>
    private float currentPeriod;
    [Header("Scenario")]
    [SerializeField] private Animator scenarioAnim;
    [Header("Text PopUp")]
    [SerializeField] private Transform textContainer;
    [SerializeField] private GameObject textPrefab;
    private ObjectPool popTextsPool;

    [Header("PowerUpsInfo")]
    [SerializeField] private int foodUntilPowerUp;
    /// <summary>
    /// Counts SpawnFood ticks since ShouldSpawnPowerUp last returned true.
    /// </summary>
    private int foodWithoutPowerUp;

    [Header("Tutorial")] public GameUI.TutorialStepInfo[] tutorialsInfo;
    [HideInInspector] public GameUI.TutorialStepInfo currentTutorial;

    [Header("Ads")] 
    [SerializeField] private AdInterstitial[] ads;
    /// <summary>
    /// Id of the last of our own ads that was shown, excluded from the next pick; -1 means none
    /// yet.
    /// </summary>
    private int adLastSelection = -1;
    /// <summary>
    /// Counts interstitial turns since one of our own ads was shown; the saved value replaces this
    /// default on load.
    /// </summary>
    private int normalAds = 2;
    private int gamesUntilVideo = 5;
    private bool doWePlagiarize = true;
    [HideInInspector] public AdInterstitial adSelected;

    /// <summary>
    /// canRate is true whenever deaths is a multiple of this value.
    /// </summary>
    private int deathsUntilRate = 5;
    private int adsNeededToShowOurs = 4;

    /// <summary>
    /// Makes SpawnFood return early without cancelling the repeating invoke, so spawning resumes on
    /// the next tick after ResumeSpawn.
    /// </summary>
    private bool dontSpawn = false;
    private int _health;

    private int _currentScore;

    /// <summary>
    /// Extra lives: GameOver spends one instead of ending the round while the value is above zero.
    /// </summary>
    public int health
    {
        get { return _health; }
        set
        {
            _health = value;
            if (onHealthGained != null)
            {
                onHealthGained();
            }
        }
    }
    public int currentScore
    {
        get { return _currentScore; }
        // Every write, including resets to 0 and AddScore increments, notifies onScoreAdded with
        // the new total.
        set { _currentScore = value; 
            if(onScoreAdded!=null)
                onScoreAdded(_currentScore);
        }
    }

    public int maxScore { get; private set; }
    /// <summary>
    /// GameOver assigns lastScore only after raising its events, so onGameOver listeners still see
    /// the best score from before this round while maxScore already includes it.
    /// </summary>
    public int lastScore { get; private set; }
    /// <summary>
    /// Explosions counted since the last difficulty step; SpawnFood zeroes it when it shortens the
    /// period.
    /// </summary>
    private int explodedAnimals;
    private int gamesWithoutVideoCount;

    private int deaths;


    /// <summary>
    /// Removes exactly the handlers added in Start; the events are static, so without this they
    /// would keep calling into a destroyed manager.
    /// </summary>
    private void OnDestroy()
    {
        AnimalController.onAnimalAte -= AddScore;
        AnimalController.onAnimalExploded -= AddScore;
        AnimalController.onAnimalExploded -= IncreaseAnimalsExploded;

        AnimalController.onAnimalExplodedExtended -= SpawnText;
        AnimalController.onAnimalAteExtended -= SpawnText;
        AnimalController.onAnimalAtePowerUp -= SpawnText;

        FoodController.onFoodDiscardedExtended -= SpawnText;
        FoodController.onFoodDiscarded -= AddScore;


        DataManager.onLoadUserData -= LoadData;
        DataManager.onSaveUserData -= SaveData;
        DataManager.onLoadTitleData -= LoadTitleData;

        AnimalController.onPowerUpEaten -= ApplyPowerUp;
        Manager.onLoadValueChanged -= LoadUICheck;
    }


    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
        {
            Destroy(gameObject);
        }
        // Sets defaults before any saved data arrives and gives each ad an id equal to its array
        // index, which LoadData relies on when it indexes ads by saved id.
        ResetData();
    }

    /// <summary>
    /// Each subscription here has a matching removal in OnDestroy; keep the two lists paired.
    /// </summary>
    private void Start()
    {
        AnimalController.onAnimalAte += AddScore;
        AnimalController.onAnimalExploded += AddScore;
        AnimalController.onAnimalExploded += IncreaseAnimalsExploded;

        AnimalController.onAnimalExplodedExtended += SpawnText;
        AnimalController.onAnimalAteExtended += SpawnText;
        AnimalController.onAnimalAtePowerUp += SpawnText;

        FoodController.onFoodDiscarded += AddScore;
        FoodController.onFoodDiscardedExtended += SpawnText;


        DataManager.onLoadUserData += LoadData;
        DataManager.onSaveUserData += SaveData;
        DataManager.onLoadTitleData += LoadTitleData;

        AnimalController.onPowerUpEaten += ApplyPowerUp;
        Manager.onLoadValueChanged += LoadUICheck;
        popTextsPool = new ObjectPool(textPrefab,textContainer,2,true);
    }


    private void LoadData()
    {
        // Null data leaves the defaults set by ResetData in place.
        DataManager.LoadUserData<UserData>(data =>
        {
            if (data != null)
            {
                lastScore = maxScore = data.bestScore;
                gamesWithoutVideoCount = data.gamesWithoutAd;
                deaths = data.deaths;
                // SaveData always writes false, so deaths is zeroed only for data carrying true,
                // such as a record holding the field's default value.
                if (data.resetDeath)
                {
                    deaths = 0;
                }

                normalAds = data.normalAds;

                if (data.tutoData != null)
                {
                    for (int i = 0; i < data.tutoData.Length; i++)
                    {
                        // Saved tutorial entries are matched by id; entries with no matching
                        // tutorial are skipped.
                        GameUI.TutorialStepInfo tutoInfo = Array.Find(tutorialsInfo,
                            tuto => { return tuto.id.Equals(data.tutoData[i].tutoId); });
                        if (tutoInfo != null)
                            tutoInfo.tutoCompleted = data.tutoData[i].completed;
                    }
                }

                if (data.adsClickedIds != null && data.adsClickedIds.Length > 0)
                {
                    foreach (var id in data.adsClickedIds)
                    {
                        // Saved ids are used directly as array indexes, relying on each ad's id
                        // equalling its position.
                        ads[id].adClicked = true;
                    }
                }
            }
        });
    }

    /// <summary>
    /// Snapshots best score, ad counters, death count, tutorial completion and clicked ad ids into
    /// one UserData record.
    /// </summary>
    private void SaveData()
    {
        List<UserData.TutorialData> tutos = new List<UserData.TutorialData>();
        for (int i = 0; i < tutorialsInfo.Length; i++)
        {
            tutos.Add(new UserData.TutorialData() {tutoId = tutorialsInfo[i].id, completed = tutorialsInfo[i].tutoCompleted});
        }

        List<int> adIds = new List<int>();
        foreach (var ad in ads)
        {
            if (ad.adClicked)
            {
                adIds.Add(ad.id);
            }
        }
        // resetDeath is written as false so the next load keeps the stored death count.
        DataManager.SaveUserData(new UserData() { bestScore = maxScore, gamesWithoutAd = gamesWithoutVideoCount ,tutoData = tutos.ToArray(),deaths = deaths,resetDeath = false,normalAds = normalAds ,adsClickedIds = adIds.ToArray()});
    }

    private void ResetData()
    {
        currentTutorial = null;
        maxScore = 0;
        gamesWithoutVideoCount = 0;
        deaths = 0;
        normalAds = 3;
        adLastSelection = -1;
        for (int i = 0; i < ads.Length; i++)
        {
            ads[i].id = i;
            ads[i].adClicked = false;
        }
    }

    /// <summary>
    /// Overwrites tuning fields; the period values take effect at the next StartGame or
    /// RestartGame, where currentPeriod is reset from initialPeriod.
    /// </summary>
    private void LoadTitleData()
    {
        DataManager.LoadTitleData<TitleData>(data =>
        {
            gamesUntilVideo = data.gamesWithoutAd;
            doWePlagiarize = data.doWePlagiarize;
            deathsUntilRate = data.deathsForRate;
            animalsToStep = data.animalsUntilStep;
            decreasePerStep = data.decreasePerStep;
            minimumPeriod = data.minimumPeriod;
            initialPeriod = data.initialPeriod;
            foodUntilPowerUp = data.spawnsUntilPowerUp;
            adsNeededToShowOurs = data.adsNeededToShowOurs;
        });
    }

    [Serializable]
    private class UserData
    {
        public int bestScore;
        public int gamesWithoutAd;
        public int deaths;
        public bool tutorialsFinished;
        public TutorialData[] tutoData;
        public bool resetDeath = true;
        public int normalAds = 3;
        public int[] adsClickedIds;

        [Serializable]
        public class TutorialData
        {
            public int tutoId;
            public bool completed;
        }
    }


    /// <summary>
    /// Receives load progress and triggers the scenario "Loaded" animation once it reaches 1.
    /// </summary>
    private void LoadUICheck(float value)
    {
        if (value >= 1)
        {
            scenarioAnim.SetTrigger("Loaded");
        }
    }

    public void StartGame()
    {
        if (onGameStarted != null)
        {
            onGameStarted();
        }
       
        // Round state is set up inside the coroutine, after the entry animation.
        StartCoroutine("OpenDoors");
    }

    IEnumerator OpenDoors()
    {
        // Animals and the game panel appear at once, but spawning and score reset wait for the
        // full length of the "Enter" clip.
        scenarioAnim.SetTrigger("Enter");
        CleanSpawnPoints();
        SetInitialAnimals();
        ResourceManager.Instance.ManagePanel("GamePanelUI");
        yield return new WaitForSeconds(Array
            .Find(scenarioAnim.runtimeAnimatorController.animationClips, c => c.name.Equals("Enter")).length);
        Time.timeScale = 1;
        currentScore = 0;
        // Health is reset only on this path; RestartGame leaves it as it was.
        health = 0;
        foodWithoutPowerUp = 0;
        explodedAnimals = 0;
        dontSpawn = false;
        currentPeriod = initialPeriod;
        // First food spawns immediately, then every initialPeriod seconds.
        InvokeRepeating("SpawnFood", 0, initialPeriod);
    }

    public void PauseGame()
    {
        if (CanPause())
            Time.timeScale = 0;
    }

    /// <summary>
    /// Pausing is allowed only while layer 0 of the scenario animator is in its "Waiting" state.
    /// </summary>
    public bool CanPause()
    {
        return scenarioAnim.GetCurrentAnimatorStateInfo(0).IsName("Waiting");
      
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
    }

    public void StopSpawn()
    {
        dontSpawn = true;
    }

    public void ResumeSpawn()
    {
        dontSpawn = false;
    }

    /// <summary>
    /// Same reset as OpenDoors without the entry animation and without resetting health.
    /// </summary>
    public void RestartGame()
    {
        if (onGameStarted != null)
        {
            onGameStarted();
        }
        CleanSpawnPoints();
        Time.timeScale = 1;
        currentScore = 0;
        foodWithoutPowerUp = 0;
        explodedAnimals = 0;
        dontSpawn = false;
        SetInitialAnimals();
        currentPeriod = initialPeriod;
        // Adds a new repeating invoke, so it should follow a GameOver or HideGame that has already
        // cancelled SpawnFood.
        InvokeRepeating("SpawnFood", 0, initialPeriod);
    }

    /// <summary>
    /// Called once per failure: with health 2, the first two calls only decrement health and the
    /// third ends the round.
    /// </summary>
    public void GameOver() 
    {
        
        if (health > 0)
        {
            AudioManager.Instance.Play("Damaged");
            health--;
        }
        else
        {
            CancelInvoke("SpawnFood");
            // Freezes gameplay; LifeUp, RestartGame, ResumeGame and HideGame set the scale back to
            // 1.
            Time.timeScale = 0;
            if (currentScore > maxScore)
            {
                maxScore = currentScore;
            }

            CheckForInterstitial();
            LeaderboardManager.Instance.UpdateRanking("Highest Score", currentScore);
            deaths++;

            if (onGameOver != null)
                onGameOver();

            // Listeners get the death count that already includes this death.
            if (onGameOverPoints != null)
                onGameOverPoints(deaths);
            lastScore = maxScore;
        }
    }

    public bool canRate()
    {
        // With deathsUntilRate 5 this is true at deaths 5, 10, 15 and also at 0.
        return deaths % deathsUntilRate == 0;
    }

    /// <summary>
    /// With gamesUntilVideo 5 and adsNeededToShowOurs 4, every fifth ended game shows an ad and
    /// normalAds grows by one; once it reaches 4 one of our own ads is tried and the count restarts
    /// at 0. Nothing happens when removeAds is set.
    /// </summary>
    private void CheckForInterstitial()
    {
        if (ShopManager.Instance.removeAds)
        {
            return;
        }

        gamesWithoutVideoCount++;
        if (gamesWithoutVideoCount >= gamesUntilVideo)
        {
            normalAds++;
            if (normalAds >= adsNeededToShowOurs && ads.Length > 0)
            {
                normalAds = 0;
                adSelected = null;
                if (ads.Length > 1)
                {
                    // Candidates exclude the ad shown last time and any ad already clicked; if
                    // none remain, the Google interstitial is shown instead.
                    AdInterstitial[] tempAds = Array.FindAll(ads,
                        a => { return !a.id.Equals(adLastSelection) && !a.adClicked; });
                    if (tempAds != null && tempAds.Length > 0)
                    {
                        adSelected = tempAds[UnityEngine.Random.Range(0, tempAds.Length)];
                    }
                }
                else
                {
                    // With one ad it is chosen even if it was clicked or was the last one shown.
                    adSelected = ads[0];
                }


                if (adSelected != null)
                {
                    adLastSelection = adSelected.id;
                    ResourceManager.Instance.ShowOurAd();
                }
                else
                {
                    GoogleAdsManager.Instance.ShowInterstitial();
                }
            }
            else
            {
                GoogleAdsManager.Instance.ShowInterstitial();
            }

            // The game counter restarts whichever kind of ad was shown.
            ResetGamesWithoutVideo();
        }
    }

    public void ResetGamesWithoutVideo()
    {
        gamesWithoutVideoCount = 0;
    }

    /// <summary>
    /// Continues a round after it ended: clears pending food, unfreezes time and resumes spawning
    /// after one second at the current, already shortened period.
    /// </summary>
    public void LifeUp()
    {
        CleanFoodSpawnPoint();
        Time.timeScale = 1;
        InvokeRepeating("SpawnFood", 1, currentPeriod);
    }

    /// <summary>
    /// Leaves the game view: plays "Exit", stops spawning and clears animals, food and the food
    /// manager's current food.
    /// </summary>
    public void HideGame()
    {
        scenarioAnim.SetTrigger("Exit");
        CancelInvoke("SpawnFood");
        Time.timeScale = 1;
        CleanSpawnPoints();
        FoodManager.Instance.ResetCurrentFood();
    }

    /// <summary>
    /// Places the fixed Kitty/Milkshake and Bunny/Pancake pair when doWePlagiarize is set,
    /// otherwise a random animal and food on each side.
    /// </summary>
    public void SetInitialAnimals()
    {
        if (doWePlagiarize)
        {
            Instantiate(animalPrefab, animalRightSpawnpoint, false).GetComponent<AnimalController>().SetAnimal(
                AnimalsManager.Instance.GetAnimal(Animal.AnimalType.Kitty), Animal.Position.Right,
                Food.FoodType.Milkshake);
            Instantiate(animalPrefab, animalLeftSpawnpoint, false).GetComponent<AnimalController>().SetAnimal(
                AnimalsManager.Instance.GetAnimal(Animal.AnimalType.Bunny), Animal.Position.Left,
                Food.FoodType.Pancake);
        }
        else
        {
            Instantiate(animalPrefab, animalRightSpawnpoint, false).GetComponent<AnimalController>().SetAnimal(
                AnimalsManager.Instance.GetRandomAnimalFiltered(),Animal.Position.Right, FoodManager.Instance.GetRandomFood().foodType);
            Instantiate(animalPrefab, animalLeftSpawnpoint, false).GetComponent<AnimalController>().SetAnimal(
                AnimalsManager.Instance.GetRandomAnimalFiltered(), Animal.Position.Left, FoodManager.Instance.GetRandomFood().foodType);
        }

    }
    /// <summary>
    /// Replacement animals draw food from GetRandomFoodFiltered, while SetInitialAnimals draws from
    /// GetRandomFood when not using the fixed pair.
    /// </summary>
    public void SpawnAnimal(Animal.Position p)
    {
        var randomA = AnimalsManager.Instance.GetRandomAnimalFiltered();
        var randomF = FoodManager.Instance.GetRandomFoodFiltered().foodType;
        switch (p)
        {
            case Animal.Position.Right:
                Instantiate(animalPrefab, animalRightSpawnpoint, false)
                    .GetComponent<AnimalController>().SetAnimal(randomA, p, randomF);
                break;
            case Animal.Position.Left:
                Instantiate(animalPrefab, animalLeftSpawnpoint, false)
                    .GetComponent<AnimalController>().SetAnimal(randomA, p, randomF);
                break;
}
    }


    /// <summary>
    /// The score argument is ignored; the signature only has to match onAnimalExploded.
    /// </summary>
    private void IncreaseAnimalsExploded(int score)
    {
        explodedAnimals++;
    }

    private bool DoWeIncreaseDifficulty()
    {
        // With animalsToStep 3, the third explosion makes the next tick a difficulty step, as long
        // as the period is still above the minimum.
        return explodedAnimals >= animalsToStep && currentPeriod > minimumPeriod;
    }

    public void SpawnFood()
    {
        if (dontSpawn)
            return;

        // A step tick spawns nothing itself; the new repeat with zero delay runs SpawnFood again
        // at once to spawn. Example: 1.7 - 0.1 gives a new period of 1.6.
        if (DoWeIncreaseDifficulty())
        {
            currentPeriod -= decreasePerStep;
            explodedAnimals = 0;
            CancelInvoke("SpawnFood");
            InvokeRepeating("SpawnFood", 0, currentPeriod);
        }
        else if (Array.Find(tutorialsInfo, t => t.tutoType.Equals(GameUI.TutorialStepInfo.TutorialType.Serve))
            .tutoCompleted)
        {
            // Random food, including power-ups, starts only after the Serve tutorial is completed.
            Food f = FoodManager.Instance.GetFakeRandomFood();
            if (f is PowerUp)
            {
                Instantiate(powerUpPrefab, foodSpawnPoint, false).GetComponent<FoodController>()
                    .SetFood(f);
            }
            else
            {
                Instantiate(foodPrefab, foodSpawnPoint, false).GetComponent<FoodController>().SetFood(f);
            }
        }
        else
        {
            // Until then every spawn is a Milkshake.
            Instantiate(foodPrefab, foodSpawnPoint, false).GetComponent<FoodController>()
                .SetFood(FoodManager.Instance.GetFood(Food.FoodType.Milkshake));
        }

        // Reached on step ticks as well, so onFoodSpawned fires and the power-up counter grows
        // even though that tick spawned nothing.
        if (onFoodSpawned != null) onFoodSpawned(currentPeriod);
        foodWithoutPowerUp++;
    }


    public void CheckFood()
    {
        // Ends the round or spends a life when the food manager reports no food below.
        if (!FoodManager.Instance.IsthereFoodBelow())
        {
            GameOver();
        }
    }

    public bool ShouldSpawnPowerUp()
    {
        // With foodUntilPowerUp 25, this returns true once 25 ticks have passed and restarts the
        // count, so repeated calls don't all return true.
        if (foodWithoutPowerUp >= foodUntilPowerUp)
        {
            foodWithoutPowerUp = 0;
            return true;
        }

        return false;
    }

    private void SpawnText(int value, Animal.Position pos)
    {
        // Zero or negative values show no pop-up text.
        if (value<=0)
        {
            return;
        }
        PopUpTextAnimation pt = popTextsPool.GetPooledObject(textContainer).GetComponent<PopUpTextAnimation>();
        pt.SetValue(value,pos);
    }

    private void SpawnText(string value, Animal.Position pos)
    {
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        // Pop-up texts come from the pool instead of being instantiated each time.
        PopUpTextAnimation pt = popTextsPool.GetPooledObject(textContainer).GetComponent<PopUpTextAnimation>();
        pt.SetValue(value,pos);
    }

    private void CleanSpawnPoints()
    {
        // Walks children from the last index down to 0; Destroy takes effect at the end of the
        // frame, so childCount is read once before the loop.
        for (int i = animalLeftSpawnpoint.childCount; i > 0; i--)
        {
            Destroy(animalLeftSpawnpoint.GetChild(i - 1).gameObject);
        }

        for (int i = animalRightSpawnpoint.childCount; i > 0; i--)
        {
            Destroy(animalRightSpawnpoint.GetChild(i - 1).gameObject);
        }

        for (int i = foodSpawnPoint.childCount; i > 0; i--)
        {
            Destroy(foodSpawnPoint.GetChild(i - 1).gameObject);
        }
    }

    /// <summary>
    /// Clears only food, keeping the animals in place for LifeUp.
    /// </summary>
    private void CleanFoodSpawnPoint()
    {
        for (int i = foodSpawnPoint.childCount; i > 0; i--)
        {
            Destroy(foodSpawnPoint.GetChild(i - 1).gameObject);
        }
    }

    private void AddScore(int value)
    {
        // Shared handler for eating, exploding and discarded food events; the setter then notifies
        // onScoreAdded.
        currentScore += value;
    }

    /// <summary>
    /// Only Life changes state here; the other types have no effect in this method.
    /// </summary>
    private void ApplyPowerUp(PowerUp.PowerUpType type)
    {
        switch (type)
        {
            case PowerUp.PowerUpType.None:
                break;
            case PowerUp.PowerUpType.Life:
                health++;
                break;
            case PowerUp.PowerUpType.Points10:
                break;
            case PowerUp.PowerUpType.InstaExplode:
                break;
            default:
                break;
        }
    }

    [Serializable]
    private class TitleData
    {
        public bool doWePlagiarize = true;
        public int gamesWithoutAd = 5;
        public int deathsForRate = 5;
        public int animalsUntilStep = 3;
        public float decreasePerStep = 0.1f;
        public float minimumPeriod = 1;
        public float initialPeriod = 1.7f;
        public int spawnsUntilPowerUp = 25;
        public int adsNeededToShowOurs = 4;
    }
}
