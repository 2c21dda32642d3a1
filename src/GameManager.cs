/*
 * Runs one play session as a scene singleton. Start loads the saved score and road level, applies
 * that level's colours and follows market changes to the ball and road. Update starts play on the
 * first touch and resumes after a continue. Gameplay code calls in for perfect rings, segment
 * passes, level finishes and game over; these raise the score, move the top bar's progress value
 * and save score, road level and currency. Each ending reaches GameplayEnded, which sets the
 * IsGameOver flag that RestartGame needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarnoNo;
using GarnoNo.Popup;
using GarnoNo.Rating;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameManager : MonoSingleton<GameManager>
{
    [SerializeField] public GameSettings Settings;
    [SerializeField] public LevelSettings LevelSettings;

    public bool isPerfect;
    public int perfectPoints;

    /// <summary>
    /// Kept in PlayerPrefs rather than a field, so the count survives restarts; GameplayEnded adds
    /// one per finished run.
    /// </summary>
    public int GameCount
    {
        get { return PlayerPrefs.GetInt("GameCountKey", 0); }
        set { PlayerPrefs.SetInt("GameCountKey", value); }
    }

    public bool IsBonusInProgress { get; private set; }
    public bool IsGameStarted { get; private set; }
    public bool IsGameOver { get; private set; }
    public bool IsContinueWaiting { get; private set; }
    public bool IsContinueStarted { get; private set; }

    [HideInInspector] public bool IsNewHighScore;
    [HideInInspector] public bool IsMaxRoad;

    private int collectedRingCount;
    private float leapProgressLength;
    private float lastProgressInLeap;
    /// <summary>
    /// Set only by NextSegment and reset in Start. Together with hasUsedContinueOption it decides
    /// whether GameOver offers a continue.
    /// </summary>
    private bool hasPassedSection;
    private bool hasUsedContinueOption;

    /// <summary>
    /// Recomputed on each read from currentLevelNumber. IsLevelCompleted and the progress bar both
    /// divide by it.
    /// </summary>
    private int ringCountPerLevel
    {
        get { return GameDifficultyHandler.RingsNecessary(currentLevelNumber); }
    }

    public int Score;
    private int highScore;
    private bool isBullseye;
    
    private int basePerfectPointsMin { get { return Settings.BasePerfectPointsMin; } }
    private int basePerfectPointsMax { get { return Settings.BasePerfectPointsMax; } }
    public bool IsLevelCompleted { get { return collectedRingCount >= ringCountPerLevel; } }
    public int CurrentScore { get; set; }
    public Color BallColor
    {
        get { return ball.BallColor; }
    }

    public float BallXPos
    {
        get { return ball.BallXPos; }
    }

    [SerializeField] private CanvasGroup startMenuCanvasGroup;
    [SerializeField] private CanvasGroup topMenuCanvasGroup;
    [SerializeField] private LevelFinishUI levelFinishUI;
    [SerializeField] private StartMenuHandler startMenuHandler;
    [SerializeField] private TopBarHandler topBarHandler;
    [SerializeField] private GameOverHandler gameOverHandler;
    [SerializeField] private PopupRating ratingPopupTemplate;
    [SerializeField] private BallController ball;
    [SerializeField] private Camera bgCamera;
    [SerializeField] private Material roadMaterial;
    [SerializeField] private Material obstacleMaterial;
    [SerializeField] private Material ringMaterial;
    [SerializeField] private Material endOfTheRoadMaterial;
    [SerializeField] private Material bullseyeMaterial;
    [SerializeField] private ParticleSystem speedLinesParticle;

    private int currentLevelNumber;

    public int RoadOverride = 1;

    /// <summary>
    /// The setter also sends value + 1 to the top bar, so level 0 is shown as road 1.
    /// </summary>
    public int CurrentLevelNumber
    {
        get { return currentLevelNumber; }
        set
        {
            currentLevelNumber = value;
            topBarHandler.UpdateRoad(value + 1);
        }
    }

    /// <summary>
    /// Maps the level onto 0..1 with clamping: level 0 gives 0, level 2 gives 0.4, and level 5 or
    /// higher gives 1.
    /// </summary>
    public float GameDifficulty
    {
        get { return Mathf.InverseLerp(0, 5, CurrentLevelNumber); }
    }

    private LevelSetup fromSetup;
    private LevelSetup toSetup;

    [SerializeField] private ParticleSystem confetti;

    public bool IsGodMode = false;
    public bool WillLevelOverride = false;
    public int LevelOverride = 0;
    public bool WillRoadOverride = false;

    private void Awake()
    {
        // This runs before Start sets currentLevelNumber from RoadLevel, so both values take this
        // road's ring count from RoadLevel. With 20 rings, leap = 0.05 and lastProgressInLeap =
        // 0.00625.
        leapProgressLength = 1.0f / GameDifficultyHandler.RingsNecessary(SJUserDataManager.Instance.RoadLevel);
        lastProgressInLeap = leapProgressLength / 8.0f;
    }

    /// <summary>
    /// Latches the flag. Once the running score passes the stored high score, later frames return
    /// early and the flag stays true.
    /// </summary>
    private void CheckHighScore()
    {
        if (IsNewHighScore)
            return;

        // Has new high score?
        if (Score > RGUserDataManager.Instance.HighScore)
            IsNewHighScore = true;
    }

    /// <summary>
    /// Wraps the level number over the configured list. With 7 setups, level 9 reuses index 2, so
    /// levels cycle without end.
    /// </summary>
    private LevelSetup GetLevelSetup(int levelNumber)
    {
        int levelSelectionIndex = levelNumber % LevelSettings.Levels.List.Count;
        return LevelSettings.Levels[levelSelectionIndex];
    }

    // Use this for initialization
    void Start()
    {
        // Set review count
        ReviewManager.ReviewPopupWaitCount = Settings.PlayCountToShowReview;
        hasPassedSection = false;
        hasUsedContinueOption = false;

        startMenuCanvasGroup.alpha = 1.0f;

        Score = SJUserDataManager.Instance.CurrentScore;
        topBarHandler.SetScore(Score);
        startMenuHandler.HighScoreText = RGUserDataManager.Instance.HighScore + "";

        fromSetup = toSetup = GetLevelSetup(SJUserDataManager.Instance.RoadLevel);

        HandleColors(0);

        CurrentLevelNumber = SJUserDataManager.Instance.RoadLevel;

        CirclePoolable.CurrentNote = 0;

        Physics.gravity = Vector3.down * 9.81f;

        startMenuHandler.UpdateRoadText(SJUserDataManager.Instance.RoadLevel);

        UpdateBall();
        MarketManager.Instance.OnUpdateSelectedBall += UpdateBall;
        UpdateRoad();
        MarketManager.Instance.OnUpdateSelectedRoad += UpdateRoad;

        SoundManager.PlaySound(AudioTypes.GameStart);
    }

    public void UpdateBall()
    {
        BallType ballType = MarketManager.Instance.CurrentBall;
        ball.UpdateBallMesh(ballType.Mesh);
    }

    [SerializeField] private RoadTextureHandler roadTextureHandler;

    public void UpdateRoad()
    {
        RoadPattern pattern = MarketManager.Instance.CurrentRoad;
        roadTextureHandler.SetRoadPattern(pattern);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            SJUserDataManager.Instance.Currency += 500;
        }

        // Handle events
        CheckHighScore();
        OnTapToStart();
    }

    // Check if any touch triggers tap to start
    private void OnTapToStart()
    {
        // The first touch hides the start menu, stops it taking raycasts and shows the first
        // circle. IsGameStarted then keeps this branch from running again.
        if (!IsGameStarted && InputManager.ScreenTouchDown)
        {
            startMenuHandler.CanvasClosing();

            startMenuCanvasGroup.blocksRaycasts = startMenuCanvasGroup.interactable = false;

            IsGameStarted = true;

            // First circle appearance is triggered by game start
            MonoSingleton<RoadFactory>.Instance.CurrentLevel.CircleAppear();
        }


        // After a continue is accepted, the next touch sets IsContinueStarted and clears the
        // waiting flag, so exactly one touch resumes play.
        if (IsContinueWaiting && InputManager.ScreenTouchDown)
        {
            // start observers
            IsContinueStarted = true;
            IsContinueWaiting = false;
            topBarHandler.HideTutorialsBar();
        }
    }

    /// <summary>
    /// Saves the score, then offers a continue only if a segment was passed and no continue has
    /// been used this session.
    /// </summary>
    public void GameOver()
    {
        topBarHandler.CanvasClosing();

        MonoSingleton<RGUserDataManager>.Instance.AddNewScore(Score);

        bool showContinueOption = hasPassedSection && !hasUsedContinueOption;

        // The percentage comes from the top bar and is capped at 99. BarT 0.475 gives 47, and a
        // full bar of 1 gives 99.
        gameOverHandler.Show((int) MonoSingleton<RGUserDataManager>.Instance.HighScore, Score,
            (int) Mathf.Min(topBarHandler.BarT * 100, 99), showContinueOption);
        gameOverHandler.OnContinue += GameOverHandlerOnContinue;
        gameOverHandler.OnDecline += GameOverWithFail;

        // With no continue offered, the saved score is wiped and gameplay ends after half a
        // second.
        if (showContinueOption == false)
        {
	        // Clean player level from saves
	        SJUserDataManager.Instance.CurrentScore = 0;

	        StartCoroutine(DelayedEndGameOperations(0.5f));
        }
    }

    /// <summary>
    /// Declining clears the saved running score so the next session starts from zero, then ends the
    /// game at once.
    /// </summary>
    private void GameOverWithFail()
    {
        // Clean player level from saves
        SJUserDataManager.Instance.CurrentScore = 0;
        GameplayEnded();
    }

    /// <summary>
    /// Clears IsGameOver, so RestartGame does nothing until play ends again. It also spends the
    /// single continue and waits for a touch in OnTapToStart.
    /// </summary>
    private void GameOverHandlerOnContinue()
    {
        hasUsedContinueOption = true;

        IsGameOver = false;

        IsContinueWaiting = true;

        ball.UseContinue();
        topBarHandler.CanvasOpening(true);
    }

    public void NextLevel()
    {
        topBarHandler.CanvasClosing();

        SJUserDataManager.Instance.IsLevelUp = true;
        SJUserDataManager.Instance.CurrentScore = Score;

        // Passes the next road number before the increment below, so the popup and the saved
        // RoadLevel end up equal.
        levelFinishUI.PopIn(SJUserDataManager.Instance.RoadLevel + 1, isBullseye);

        SJUserDataManager.Instance.RoadLevel++;

        StartCoroutine(DelayedEndGameOperations(3f));
    }

    private IEnumerator DelayedEndGameOperations(float delay)
    {
        yield return new WaitForSeconds(delay);

        GameplayEnded();
    }

    private void GameplayEnded()
    {
        GameCount++;

        IsGameOver = true;

        ReviewManager.CheckAndShowReviewNag(ratingPopupTemplate);
    }

    /// <summary>
    /// Public Method for restarting game
    /// </summary>
    public void RestartGame()
    {
        // Ignored during play or while a continue is pending, because IsGameOver only becomes true
        // in GameplayEnded.
        if (IsGameOver)
        {
            SJLoadingManager.Instance.LoadScene("GameScene");
        }
    }

    public void LevelUp()
    {
        // Mark player level up.
        SJUserDataManager.Instance.IsLevelUp = true;

        ball.LevelUp();
    }

    [SerializeField] private BullseyePanelHandler bullseyePanel;

    /// <summary>
    /// Multiplier 1, 2 or 3 picks the Good, Great or Bullseye panel; any other value shows no panel
    /// but still pays out. Score gain is multiplier × LevelFinishScoreBase × (level + 1), so
    /// multiplier 3 on level 0 with base 100 adds 300.
    /// </summary>
    public void LevelFinishMultiplier(int multiplier)
    {
        confetti.Play();

        if (multiplier == 1)
        {
            bullseyePanel.TriggerGood();
        }

        if (multiplier == 2)
        {
            bullseyePanel.TriggerGreat();
        }
        else if (multiplier == 3)
        {
            bullseyePanel.TriggerBullseye();
            // Only set here. It chooses the larger ruby reward below and is passed to the finish
            // popup in NextLevel.
            isBullseye = true;
        }

        SJUserDataManager.Instance.Currency += isBullseye ? Settings.BullseyeRubyAmount : Settings.NormalFinishRubyAmount;

        Score += multiplier * Settings.LevelFinishScoreBase * (CurrentLevelNumber + 1);
        topBarHandler.BarT = 1;

        MonoSingleton<RGUserDataManager>.Instance.AddNewScore(Score);

        StartCoroutine(LevelUpSoundRoutine());
    }

    public void PlaySpeedParticles()
    {
        speedLinesParticle.Play();
    }

    public void NextSegment()
    {
        hasPassedSection = true;
        ball.StartBallMovement();

        MonoSingleton<RoadFactory>.Instance.PassedLevel.CleanUp();
    }

    /// <summary>
    /// Builds 40 evenly spaced points from the last movement node to the next level's start, all
    /// with the end rotation. The points are lifted into an arc of 10 × sin(t × 180°) along the
    /// rotated up axis: zero at both ends and about 10 at t = 20/39.
    /// </summary>
    LevelUpPath GetLevelUpPath()
    {
        LevelUpPath path = new LevelUpPath();
        Level currentLevel = MonoSingleton<RoadFactory>.Instance.CurrentLevel;

        List<Vector3> pathPositions = new List<Vector3>();
        List<Quaternion> pathRotations = new List<Quaternion>();

        int pathPointNumber = 40;

        for (int i = 0; i < pathPointNumber; i++)
        {
            float progressPerPath = (i / (float) (pathPointNumber - 1));

            Vector3 pos = Vector3.Lerp(
                currentLevel.MovementPath[currentLevel.MovementPath.Count - 1].position,
                currentLevel.NextLevelStartPosition,
                progressPerPath);

            pos += (Vector3) (currentLevel.EndPosRotation * (Vector3.up * 10.0f *
                Mathf.Sin(Mathf.Deg2Rad * Mathf.Lerp(0, 180, progressPerPath))));

            pathPositions.Add(pos);
            pathRotations.Add(currentLevel.EndRotation);
        }

        path.Path.PathPositionNodes = pathPositions;
        path.Path.PathRotationNodes = pathRotations;

        path.GenerateRings();
        return path;
    }

    /// <summary>
    /// Each perfect ring extends the streak, scores the streak base times (level + 1) and counts
    /// one ring toward level progress.
    /// </summary>
    public void OnPerfect()
    {
        // Perfect mechanism
        perfectPoints++;
        isPerfect = true;

        int basePointsPerfect = basePerfectPointsMin;

        // With the defaults min 1 and max 5, streaks 1 to 3 give 1, streak 4 gives 2, streak 5
        // gives 3, and streak 7 or more stays at 5. On level 2, a streak of 5 scores 3 × 3 = 9.
        if (perfectPoints > 3)
        {
            // should be between 1 and 5
            basePointsPerfect = Mathf.Min(perfectPoints - 2, basePerfectPointsMax);
        }

        topBarHandler.UpdatePerfectScore(basePointsPerfect * (CurrentLevelNumber + 1));
        topBarHandler.PerfectTextParticlePlay();
        IncreaseScore(basePointsPerfect * (CurrentLevelNumber + 1));

        // End perfect mechanism

        collectedRingCount++;
        topBarHandler.BarT = CalculateProgressPercentage();
    }

    public void OnPerfectFail()
    {
        perfectPoints = 0;
        isPerfect = false;
    }

    /// <summary>
    /// Before completion the bar rises linearly to 1 − leap, so with 20 rings ten rings give 0.475.
    /// After completion each call adds an eighth of the remaining gap: 0.95625, then 0.96171875,
    /// approaching 1 without reaching it.
    /// </summary>
    private float CalculateProgressPercentage()
    {
        float progress = (float) collectedRingCount / ringCountPerLevel;
        float progressionBarT;

        if (progress < 1)
        {
            progressionBarT = Mathf.Lerp(0, 1 - leapProgressLength, progress);
        }
        else
        {
            progressionBarT = 1 - leapProgressLength + lastProgressInLeap;
            lastProgressInLeap += (1 - progressionBarT) / 8.0f;
        }

        return progressionBarT;
    }

    public void IncreaseScore(int score)
    {
        Score += score;
        CurrentScore += score;

        topBarHandler.UpdateScore(Score);
    }

    /// <summary>
    /// Stores the new colour pair and tweens from 0 to 1 over four seconds. iTween calls
    /// HandleColors by name on each update, so renaming that method stops the blend.
    /// </summary>
    private void ChangeColors(LevelSetup from, LevelSetup to)
    {
        fromSetup = from;
        toSetup = to;

        iTween.ValueTo(gameObject, iTween.Hash("name", "ColorChange", "from", 0, "to", 1, "easeType",
            iTween.EaseType.linear, "time", 4, "onupdate", "HandleColors"));
    }

    /// <summary>
    /// Blends road, ball and top bar colours from fromSetup (val 0) to toSetup (val 1). Ring,
    /// obstacle and speed line colours are set to fixed values on each call.
    /// </summary>
    public void HandleColors(float val)
    {
        Color32 white = 0xFFFDEAFFu.ToColor();

        ColorHSV roadColor = ColorHSV.Lerp(fromSetup.RoadColor, toSetup.RoadColor, val);
        ColorHSV ballColor = ColorHSV.Lerp(fromSetup.BallColor, toSetup.BallColor, val);
        ColorHSV topBarColor = ColorHSV.Lerp(fromSetup.TopBarColor, toSetup.TopBarColor, val);
        ColorHSV feverColor = new ColorHSV(Settings.FeverBG);

        RenderSettings.fogColor = white;

        ball.ChangeBallColor(ballColor);
        topBarHandler.ChangeTopMenuBallColor(ballColor);

        roadMaterial.color = roadColor;
        endOfTheRoadMaterial.color = roadColor;

        topBarHandler.ChangeTopMenuColor(fromSetup.TopBarColor,
            GetLevelSetup(SJUserDataManager.Instance.RoadLevel + 1).TopBarColor);
        ringMaterial.color = Settings.NormalRing;
        bullseyeMaterial.color = fromSetup.RoadColor;

        obstacleMaterial.color = Settings.NormalObstacle;


        var particleMain = speedLinesParticle.main;
        particleMain.startColor = Color.black;
        ball.HandleBallParticleColors();
    }

    public void ShowPerfectOnTopBar()
    {
        topBarHandler.PerfectTextChange();
        topBarHandler.PerfectTextAppear();
        topBarHandler.PointsAppear();
    }

    /// <summary>
    /// Signals approaching of a bonus stage.
    /// </summary>
    public void StartBonusStage()
    {
        IsBonusInProgress = true;
    }

    /// <summary>
    /// Signals passing of a bonus stage.
    /// Return bonus rings
    /// </summary>
    public void EndBonusStage(bool isComplete)
    {
        IsBonusInProgress = false;

        // Return unhit rings
        MonoSingleton<RoadFactory>.Instance.CleanUpBonusRings();
    }

    private IEnumerator LevelUpSoundRoutine()
    {
        yield return new WaitForSeconds(0.5f);
    }


    /// <summary>
    /// DisableInputForAWhile copies this prefab on each call, shows the copy through PopupManager,
    /// then gives it a lifetime (0.2 seconds by default).
    /// </summary>
    [SerializeField]
    private PopupInputDisabler popupInputDisabler;
    // Disable Input for seconds.
    public void DisableInputForAWhile(float lifetime = 0.2f)
    {
        // Create Input Disabler instance
        var cachedInputDisabler = Instantiate(popupInputDisabler);

        // use instance to prevent other popups from showing.
        PopupManager.Instance.Show(cachedInputDisabler, 0, true);


        // Sets duration for popup to live.
        cachedInputDisabler.Init(lifetime);
    }
}
