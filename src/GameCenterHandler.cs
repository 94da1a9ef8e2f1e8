using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Integration class for Game Center. Exposes static methods for starting the authentication process and submitting
/// scores.
/// </summary>
public class GameCenterHandler : MonoBehaviour
{
    #region Private Data
    private Dictionary<string, long> mCachedScores;
    private Dictionary<string, float> mCachedAchievements;
    #endregion    
    // Misc

	private static GameCenterHandler msInstance = null;

	// The handler the games report to.
	public static GameCenterHandler Instance
	{
		get { return msInstance; }
	}

	private void Awake()
	{
		if (msInstance != null)
		{
			DestroyImmediate(gameObject);
			return;
		}
		msInstance = this;

		this.mCachedScores = new Dictionary<string, long>();
		this.mCachedAchievements = new Dictionary<string, float>();
		this.LoadAllScoresAndAchievements();
	}

	// Starts the authentication process.
	private void Start()
	{
		if (GameCenterBinding.isPlayerAuthenticated() == false)
			GameCenterBinding.authenticateLocalPlayer();
	}
    #region Unity Lifecycle
    void OnEnable()
    {
        // Listen to all events for illustration purposes

        GameCenter.playerAuthenticatedEvent += playerAuthenticated;

        GameCenter.playerFailedToAuthenticateEvent += playerFailedToAuthenticate;

        GameCenter.playerLoggedOutEvent += playerLoggedOut;

        GameCenter.playerDataLoadedEvent += playerDataLoaded;

        GameCenter.loadPlayerDataFailedEvent += loadPlayerDataFailed;

        GameCenter.leaderboardTitlesLoadedEvent += categoriesLoaded;

        GameCenter.loadLeaderboardTitlesFailedEvent += loadCategoryTitlesFailed;

        GameCenter.scoresLoadedEvent += scoresLoaded;

        GameCenter.retrieveScoresFailedEvent += retrieveScoresFailed;

        GameCenter.retrieveScoresForPlayerIdsFailedEvent += retrieveScoresForPlayerIdFailed;

        GameCenter.scoresForPlayerIdsLoadedEvent += scoresForPlayerIdLoaded;

        GameCenter.reportScoreFinishedEvent += reportScoreFinished;

        GameCenter.reportScoreFailedEvent += reportScoreFailed;

        // Some additional events that illustrate the GameKit parts
        GameCenter.reportAchievementFailedEvent += reportAchievementFailed;
        GameCenter.reportAchievementFinishedEvent += reportAchievementFinished;
        GameCenter.loadAchievementsFailedEvent += loadAchievementsFailed;
        GameCenter.achievementsLoadedEvent += achievementsLoaded;
        GameCenter.resetAchievementsFailedEvent += resetAchievementsFailed;
        GameCenter.resetAchievementsFinishedEvent += resetAchievementsFinished;
        GameCenter.retrieveAchievementMetadataFailedEvent += retrieveAchievementsMetadataFailed;
        GameCenter.achievementMetadataLoadedEvent += achievementMetadataLoaded;
    }


    void OnDisable()
    {
        GameCenter.playerAuthenticatedEvent -= playerAuthenticated;

        GameCenter.playerFailedToAuthenticateEvent -= playerFailedToAuthenticate;

        GameCenter.playerLoggedOutEvent -= playerLoggedOut;

        GameCenter.playerDataLoadedEvent -= playerDataLoaded;

        GameCenter.loadPlayerDataFailedEvent -= loadPlayerDataFailed;

        GameCenter.leaderboardTitlesLoadedEvent -= categoriesLoaded;

        GameCenter.loadLeaderboardTitlesFailedEvent -= loadCategoryTitlesFailed;

        GameCenter.scoresLoadedEvent -= scoresLoaded;

        GameCenter.retrieveScoresFailedEvent -= retrieveScoresFailed;

        GameCenter.retrieveScoresForPlayerIdsFailedEvent -= retrieveScoresForPlayerIdFailed;

        GameCenter.scoresForPlayerIdsLoadedEvent -= scoresForPlayerIdLoaded;

        GameCenter.reportScoreFinishedEvent -= reportScoreFinished;

        GameCenter.reportScoreFailedEvent -= reportScoreFailed;

        // Some additional events that illustrate the GameKit parts
        GameCenter.reportAchievementFailedEvent -= reportAchievementFailed;
        GameCenter.reportAchievementFinishedEvent -= reportAchievementFinished;
        GameCenter.loadAchievementsFailedEvent -= loadAchievementsFailed;
        GameCenter.achievementsLoadedEvent -= achievementsLoaded;
        GameCenter.resetAchievementsFailedEvent -= resetAchievementsFailed;
        GameCenter.resetAchievementsFinishedEvent -= resetAchievementsFinished;
        GameCenter.retrieveAchievementMetadataFailedEvent -= retrieveAchievementsMetadataFailed;
        GameCenter.achievementMetadataLoadedEvent -= achievementMetadataLoaded;
    }

    void OnDestroy()
    {
        this.SaveAllScoresAndAchievements();

        if (ReferenceEquals(this, msInstance))
            msInstance = null;
    }
    #endregion
    #region Unity Event hooks

    void playerAuthenticated()
    {
        Debug.Log("GameCenter::playerAuthenticated");

        // Create scores and achievment caches
        this.mCachedScores = new Dictionary<string, long>();
        this.mCachedAchievements = new Dictionary<string, float>();
        this.LoadAllScoresAndAchievements();

        // Load player data
        GameCenterBinding.loadPlayerData();

        // Get player's high scores
        this.LoadAllHighScores();

        // Get player's achievements
        this.LoadGameCenterAchievements();

        // HACK: The operation above takes some time and could possibly not be finished when attempting to resubmit
        // scores and achievements.  let's just wait a few seconds for now
        Invoke("SubmitCachedScores", 3.0f);

        Invoke("SubmitCachedAchievements", 3.0f);

        // Retrieve achievement descriptions
        GameCenterBinding.retrieveAchievementMetaData();
    }


    void playerFailedToAuthenticate(string error)
    {
        Debug.Log("GameCenter::playerFailedToAuthenticate: " + error);
    }

    void playerLoggedOut()
    {
        Debug.Log("GameCenter::playerLoggedOut");
    }

    void playerDataLoaded(List<GameCenterPlayer> players)
    {
        Debug.Log("GameCenter::playerDataLoaded");

        foreach (var player in players)
            Debug.Log("player: " + player);
    }

    void loadPlayerDataFailed(string error)
    {
        Debug.Log("GameCenter::loadPlayerDataFailed: " + error);
    }

    void categoriesLoaded(List<GameCenterLeaderboard> leaderboards)
    {
        Debug.Log("GameCenter::categoriesLoaded: " + leaderboards);

        var leaderboard = leaderboards[0];
        leaderboard.loadScores(GameCenterLeaderboardTimeScope.AllTime, 1, 20);
    }

    void loadCategoryTitlesFailed(string error)
    {
        Debug.Log("GameCenter::loadCategoryTitlesFailed: " + error);
    }

    void scoresLoaded(List<GameCenterScore> scores)
    {
        Debug.Log("GameCenter::scoresLoaded: " + scores);

        foreach (var score in scores)
        {
            Debug.Log("\n" + score);
        }
    }

    void retrieveScoresFailed(string error)
    {
        Debug.Log("GameCenter::retrieveScoresFailed: " + error);
    }

    void retrieveScoresForPlayerIdFailed(string error)
    {
        Debug.Log("GameCenter::retrieveScoresForPlayerIdFailed: " + error);
    }

    void scoresForPlayerIdLoaded(List<GameCenterScore> scores)
    {
        Debug.Log("GameCenter::scoresForPlayerIdLoaded: " + scores);

        foreach (var score in scores)
        {
            Debug.Log("\n" + score);

            this.CacheBestScore(score.leaderboardID, score.value);
        }
    }

    void reportScoreFinished(string scoreInfo)
    {
        Debug.Log("GameCenter::reportScoreFinished: " + scoreInfo);
    }

    void reportScoreFailed(string scoreInfo)
    {
        Debug.Log("GameCenter::reportScoreFailed: " + scoreInfo);
    }

    void reportAchievementFailed(string error)
    {
        Debug.Log("GameCenter::reportAchievmentFailed: " + error);
    }

    void reportAchievementFinished(string param)
    {
        Debug.Log("GameCenter::reportAchievementFinished = " + param);
    }

    void loadAchievementsFailed(string error)
    {
        Debug.Log("GameCenter::loadAchievmentsFailed: " + error);
    }

    void achievementsLoaded(List<GameCenterAchievement> achievements)
    {
        Debug.Log("GameCenter::achievementsLoaded: " + achievements);

        foreach (var achievement in achievements)
        {
            Debug.Log("\n" + achievement);

            this.mCachedAchievements[achievement.identifier] = achievement.percentComplete;
        }
    }

    void resetAchievementsFailed(string error)
    {
        Debug.Log("GameCenter::resetAchievmentsFailed: " + error);
    }

    void resetAchievementsFinished()
    {
        Debug.Log("GameCenter::resetAchievementsFinished");
    }

    void retrieveAchievementsMetadataFailed(string error)
    {
        Debug.Log("GameCenter::retrieveAchievementMetadataFailed: " + error);
    }

    void achievementMetadataLoaded(List<GameCenterAchievementMetadata> data)
    {
        Debug.Log("GameCenter::achievementMetadataLoaded: " + data);
    }
    #endregion

    #region Public Static Methods
    /// <summary>
    /// Sends the score to Game Kit if the user is authenticated.
    /// </summary>
    public void SubmitScore(long score, string category)
    {
#if UNITY_EDITOR
        return;
#endif

        // Signed out: the best score is kept and saved, and submitted once the player signs in.
        if (GameCenterBinding.isPlayerAuthenticated() == false)
        {
            this.CacheBestScore(category, score);
            this.SaveAllScoresAndAchievements();
            return;
        }

        GameCenterBinding.reportScore(score, category);

        this.SubmitCachedScores();
    }

    // A score replaces the cached one of its leaderboard only where it is higher.
    private void CacheBestScore(string category, long score)
    {
        long cached;
        if (this.mCachedScores.TryGetValue(category, out cached) == false || cached < score)
            this.mCachedScores[category] = score;
    }

    public void SubmitAchievement(string achievementName, float progress)
    {
#if UNITY_EDITOR
        return;
#endif

        // Signed out: the achievement is kept and saved, and submitted once the player signs in.
        if (GameCenterBinding.isPlayerAuthenticated() == false)
        {
            this.mCachedAchievements[achievementName] = progress;
            this.SaveAllScoresAndAchievements();
            return;
        }

        GameCenterBinding.reportAchievement(achievementName, progress);

        this.SubmitCachedAchievements();
    }
    #endregion

    #region User Interface Methods
    /// <summary>
    /// If the user is authenticated presents the Game Kit leaderboard
    /// </summary>
    public void DisplayLeaderboards(GameCenterLeaderboardTimeScope scope)
    {
        if (GameCenterBinding.isPlayerAuthenticated() == false)
        {
            Debug.Log("Attempting to view leaderboards while not Authenticated");

            return;
        }

        NPBinding.GameServices.ShowLeaderBoardUIWithTimeScope(QUASANIXSkwirlMoneyCenter.APP_CODE + "leaderboard", (int) scope);
    }
    #endregion

    /// <summary>
    /// Displays the Score Leveboard
    /// </summary>
    public void DisplayScore(GameCenterLeaderboardTimeScope scope, string category)
    {
        GameCenterBinding.showLeaderboardWithTimeScope(scope, category);
    }

    /// <summary>
    /// Displays the achievements view of the Game Kit UI if the user is authenticated
    /// </summary>
    public void DisplayAchievements()
    {
        // Because you can only authenticate once if the local user is not authenticated we do NOT want to show
        // the authentication view.  By adding this check we can also easily hide all Game Kit UIs if the user refuses
        // to authenticate
        if (GameCenterBinding.isPlayerAuthenticated() == false)
        {
            Debug.Log("Attempting to view achievements while not Authenticated");
            return;
        }


        GameCenterBinding.showAchievements();
    }

    public void LoadGameCenterScore(string categoryID)
    {
        GameCenterBinding.retrieveScoresForPlayerIds(
            null,
            GameCenterLeaderboardTimeScope.AllTime,
            leaderboardCategory: categoryID,
            startingRank: 1,
            endingRank: 25);
    }

    public void LoadGameCenterAchievements()
    {
        GameCenterBinding.loadAchievementsWithCallback(null);
    }

    // Utility methods
    public void LoadAllHighScores()
    {
        foreach (string gameName in G.GameNames())
            this.LoadGameCenterScore(gameName);
    }

	/// <summary>
    /// Loads the cached scores and achievements from persistent storage on the local device.
    /// </summary>
    private void LoadAllScoresAndAchievements()
    {
        LoadCacheFromPlayerPrefs(this.mCachedScores, "CachedScores");

        LoadCacheFromPlayerPrefs(this.mCachedAchievements, "CachedAchievements");
    }

    /// <summary>
    /// Saves the current achievements to persistent storage on the local device.  If the player is earning
    /// an achievement while off-line we will save it and resubmit gamekit achievements once the player re-connects.
    /// </summary>
    private void SaveAllScoresAndAchievements()
    {
        // Store local achievements so we can resubmit if error
        SaveCacheToPlayerPrefs(this.mCachedScores, "CachedScores");

        SaveCacheToPlayerPrefs(this.mCachedAchievements, "CachedAchievements");
    }

    /// <summary>
    /// Clears out the in-memory scores and achievements cache.
    /// </summary>
    private void ClearAllScoresAndAchievements()
    {
        this.mCachedScores.Clear();

        this.mCachedAchievements.Clear();
    }


    public static void SaveCacheToPlayerPrefs<TKey, TVal>(Dictionary<TKey, TVal> dictionary, string playerPrefKey)
    {
        if (dictionary == null)
            return;

        StringBuilder scoreBuilder = new StringBuilder();

        foreach (var entry in dictionary)
            scoreBuilder.Append(entry.Key + "|" + entry.Value + ";");


        ArcadePlayerPrefs.SetString(playerPrefKey, scoreBuilder.ToString());
    }

    public static void LoadCacheFromPlayerPrefs<TKey, TVal>(Dictionary<TKey, TVal> dictionary, string playerPrefsKey)
    {
        string scoreString = ArcadePlayerPrefs.GetString(playerPrefsKey);

        if (string.IsNullOrEmpty(scoreString))
            return;

        string[] scores = scoreString.Split(new[] {';'});

        foreach (var score in scores)
        {
            if (string.IsNullOrEmpty(score))
                continue; // Empty entry

            // Split score into category/value pair
            string[] scoreEntries = score.Split('|');

            string category = scoreEntries[0];

            dictionary[(TKey) Convert.ChangeType(category, typeof(TKey))] =
                (TVal) Convert.ChangeType(scoreEntries[1], typeof(TVal));
        }
    }
    
    private void SubmitCachedScores()
    {
        Debug.Log("GameCenter::SubmitCachedScore - Scores To Submit: " + this.mCachedScores.Count);

        if (this.mCachedScores.Count == 0)
            return;

        Debug.Log("GameCenter::SubmitCachedScore - Isn't Authenticated");

        var copy = new Dictionary<string, long>(this.mCachedScores);

        this.mCachedScores.Clear();

        foreach (var scorePair in copy)
        {
            if (scorePair.Value <= 0)
                continue;

            Debug.Log("Submitting Cached Score " + string.Format("{0} - {1} ", scorePair.Key, scorePair.Value));

            this.SubmitScore(scorePair.Value, scorePair.Key);
        }
    }

    private void SubmitCachedAchievements()
    {
        Debug.Log("GameCenter::SubmitCachedAchievement - Achievements To Submit: " + this.mCachedAchievements.Count);


        if (this.mCachedAchievements.Count == 0)
            return;

        Debug.Log("GameCenter::SubmitCachedAchievement - Isn't Authenticated");


        var copy = new Dictionary<string, float>(this.mCachedAchievements);

        this.mCachedAchievements.Clear();

        foreach (var achievementPair in copy)
        {
            Debug.Log("Submitting Cached Achievement " + string.Format("{0} - %{1:0.##} ", achievementPair.Key, achievementPair.Value));

            this.SubmitAchievement(achievementPair.Key, achievementPair.Value);
        }
    }
}
