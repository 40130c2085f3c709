// Stand-in for the Android game-service plug-in: achievements and scores kept in memory and printed.
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlayManager : Singleton<GooglePlayManager>
{
    public static event System.Action<GooglePlayResult> ActionLeaderboardsLoaded;
    public static event System.Action<GP_LeaderboardResult> ActionScoreSubmited;

    public List<string> UnlockedAchievements = new List<string>();
    public Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();
    public Dictionary<string, long> Scores = new Dictionary<string, long>();

    public void UnlockAchievementById(string achievementId)
    {
        if (!UnlockedAchievements.Contains(achievementId))
        {
            UnlockedAchievements.Add(achievementId);
        }
        Debug.Log("Achievement unlocked: " + achievementId);
    }

    public void IncrementAchievementById(string achievementId, int steps)
    {
        int done;
        AchievementSteps.TryGetValue(achievementId, out done);
        // Steps add up without limit and never unlock the achievement; Google Play stops at the
        // achievement's total steps and unlocks it there.
        AchievementSteps[achievementId] = done + steps;
        Debug.Log("Achievement incremented: " + achievementId + " +" + steps);
    }

    public void LoadLeaderBoards()
    {
        if (ActionLeaderboardsLoaded != null)
        {
            ActionLeaderboardsLoaded(new GooglePlayResult());
        }
    }

    public void ShowLeaderBoardsUI()
    {
        Debug.Log("Leaderboards:");
        foreach (KeyValuePair<string, long> score in Scores)
        {
            Debug.Log("  " + score.Key + " " + score.Value);
        }
    }

    internal void ShowAchievementsUI()
    {
        Debug.Log("Achievements:");
        foreach (string achievementId in UnlockedAchievements)
        {
            Debug.Log("  " + achievementId + " unlocked");
        }
        foreach (KeyValuePair<string, int> steps in AchievementSteps)
        {
            Debug.Log("  " + steps.Key + " " + steps.Value + " steps");
        }
    }
}

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
    public static event System.Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public void Connect()
    {
        // Reports success at once; the plug-in answers only after the Google Play Games sign-in
        // ends.
        if (ActionConnectionResultReceived != null)
        {
            ActionConnectionResultReceived(new GooglePlayConnectionResult());
        }
    }
}

public class GooglePlayConnectionResult
{
    public bool IsSuccess { get { return true; } }
}

public class GooglePlayResult : SA.Common.Models.Result
{
    public string Message;
}

public class GP_LeaderboardResult : GooglePlayResult
{
    public GP_Leaderboard Leaderboard;
}

public class GP_Leaderboard
{
    public string Id;
}
