// Stand-in for the Game Center plug-in (GameCenter events, GameCenterBinding and its data classes)
// and the native plug-in's NPBinding.GameServices: a sign-in service kept in memory. Authentication
// succeeds when asked; reported scores and achievements are kept per leaderboard and returned by the
// load calls; each call fires its event as the service would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GameCenterLeaderboardTimeScope { Today, Week, AllTime }

public class GameCenterPlayer
{
    public string playerId = "G:1";
    public string alias = "Player";
    public override string ToString() { return alias + " (" + playerId + ")"; }
}

public class GameCenterLeaderboard
{
    public string leaderboardId;
    public void loadScores(GameCenterLeaderboardTimeScope scope, int start, int end)
    {
        GameCenterBinding.retrieveScoresForPlayerIds(null, scope, leaderboardId, start, end);
    }
}

public class GameCenterScore
{
    public string leaderboardID;
    public long value;
    public override string ToString() { return leaderboardID + ": " + value; }
}

public class GameCenterAchievement
{
    public string identifier;
    public float percentComplete;
    public override string ToString() { return identifier + ": " + percentComplete + "%"; }
}

public class GameCenterAchievementMetadata { }

public static class GameCenter
{
    public static event Action playerAuthenticatedEvent;
    public static event Action<string> playerFailedToAuthenticateEvent;
    public static event Action playerLoggedOutEvent;
    public static event Action<List<GameCenterPlayer>> playerDataLoadedEvent;
    public static event Action<string> loadPlayerDataFailedEvent;
    public static event Action<List<GameCenterLeaderboard>> leaderboardTitlesLoadedEvent;
    public static event Action<string> loadLeaderboardTitlesFailedEvent;
    public static event Action<List<GameCenterScore>> scoresLoadedEvent;
    public static event Action<string> retrieveScoresFailedEvent;
    public static event Action<string> retrieveScoresForPlayerIdsFailedEvent;
    public static event Action<List<GameCenterScore>> scoresForPlayerIdsLoadedEvent;
    public static event Action<string> reportScoreFinishedEvent;
    public static event Action<string> reportScoreFailedEvent;
    public static event Action<string> reportAchievementFailedEvent;
    public static event Action<string> reportAchievementFinishedEvent;
    public static event Action<string> loadAchievementsFailedEvent;
    public static event Action<List<GameCenterAchievement>> achievementsLoadedEvent;
    public static event Action<string> resetAchievementsFailedEvent;
    public static event Action resetAchievementsFinishedEvent;
    public static event Action<string> retrieveAchievementMetadataFailedEvent;
    public static event Action<List<GameCenterAchievementMetadata>> achievementMetadataLoadedEvent;

    internal static void Authenticated() { playerAuthenticatedEvent?.Invoke(); }
    internal static void PlayerDataLoaded(List<GameCenterPlayer> p) { playerDataLoadedEvent?.Invoke(p); }
    internal static void ScoresForPlayerIdsLoaded(List<GameCenterScore> s) { scoresForPlayerIdsLoadedEvent?.Invoke(s); }
    internal static void ScoreReported(bool ok, string info) { (ok ? reportScoreFinishedEvent : reportScoreFailedEvent)?.Invoke(info); }
    internal static void AchievementReported(bool ok, string info) { (ok ? reportAchievementFinishedEvent : reportAchievementFailedEvent)?.Invoke(info); }
    internal static void AchievementsLoaded(List<GameCenterAchievement> a) { achievementsLoadedEvent?.Invoke(a); }
    internal static void AchievementsFailed(string e) { loadAchievementsFailedEvent?.Invoke(e); }
    internal static void ScoresFailed(string e) { retrieveScoresForPlayerIdsFailedEvent?.Invoke(e); }
    internal static void MetadataLoaded() { achievementMetadataLoadedEvent?.Invoke(new List<GameCenterAchievementMetadata>()); }
}

public static class GameCenterBinding
{
    static bool sAuthenticated;
    /// <summary>The service's store: best score per leaderboard, percent per achievement.</summary>
    public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
    public static readonly Dictionary<string, float> achievements = new Dictionary<string, float>();

    public static void authenticateLocalPlayer()
    {
        // Sign-in succeeds at once and fires playerAuthenticatedEvent before this call returns,
        // whereas Game Center authenticates asynchronously and can fail.
        sAuthenticated = true;
        GameCenter.Authenticated();
    }

    public static bool isPlayerAuthenticated() { return sAuthenticated; }

    /// <summary>Signs the player out and forgets the service's store (a fresh service).</summary>
    public static void Reset()
    {
        sAuthenticated = false;
        scores.Clear();
        achievements.Clear();
    }

    public static void loadPlayerData()
    {
        if (sAuthenticated) GameCenter.PlayerDataLoaded(new List<GameCenterPlayer> { new GameCenterPlayer() });
    }

    public static void reportScore(long score, string leaderboardId)
    {
        if (!sAuthenticated) { GameCenter.ScoreReported(false, "not authenticated"); return; }
        // The higher score is always kept here, whereas Game Center keeps whichever score ranks
        // better by the leaderboard's sort order, so a low-is-better board differs.
        scores[leaderboardId] = Math.Max(score, scores.TryGetValue(leaderboardId, out long old) ? old : 0);
        GameCenter.ScoreReported(true, leaderboardId + " " + score);
    }

    public static void reportAchievement(string identifier, float percentComplete)
    {
        if (!sAuthenticated) { GameCenter.AchievementReported(false, "not authenticated"); return; }
        // The new percentage replaces the old one even when lower, whereas Game Center does not
        // let an achievement's progress go down.
        achievements[identifier] = percentComplete;
        GameCenter.AchievementReported(true, identifier);
    }

    public static void retrieveScoresForPlayerIds(string[] playerIds, GameCenterLeaderboardTimeScope timeScope, string leaderboardCategory, int startingRank, int endingRank)
    {
        if (!sAuthenticated) { GameCenter.ScoresFailed("not authenticated"); return; }
        // The player ids, time scope and rank range are ignored: the list holds only this
        // leaderboard's one stored score, or is empty.
        GameCenter.ScoresForPlayerIdsLoaded(scores.Where(s => s.Key == leaderboardCategory)
            .Select(s => new GameCenterScore { leaderboardID = s.Key, value = s.Value }).ToList());
    }

    public static void loadAchievementsWithCallback(Action<List<GameCenterAchievement>> callback)
    {
        if (!sAuthenticated) { GameCenter.AchievementsFailed("not authenticated"); return; }
        List<GameCenterAchievement> list = achievements.Select(a => new GameCenterAchievement { identifier = a.Key, percentComplete = a.Value }).ToList();
        GameCenter.AchievementsLoaded(list);
        callback?.Invoke(list);
    }

    public static void retrieveAchievementMetaData() { if (sAuthenticated) GameCenter.MetadataLoaded(); }

    /// <summary>
    /// Only logs, whereas the real call shows Game Center's achievements screen.
    /// </summary>
    public static void showAchievements() { Debug.Log("GameCenter: achievements shown (" + achievements.Count + ")"); }

    public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope scope, string leaderboardId)
    {
        // Only logs; no leaderboard screen appears as it does on a device.
        Debug.Log("GameCenter: leaderboard " + leaderboardId + " shown (" + scope + ")");
    }
}

public class GameServices
{
    public void ShowLeaderBoardUIWithTimeScope(string leaderboardId, int timeScope)
    {
        Debug.Log("GameServices: leaderboard " + leaderboardId + " shown (" + (GameCenterLeaderboardTimeScope)timeScope + ")");
    }
}

public static class NPBinding
{
    public static GameServices GameServices { get; } = new GameServices();
}
