// Stand-in for the cross-platform game-service plug-in: connects at once and hands scores and achievements to the Android service.
using SA.Common.Pattern;
using UnityEngine;

public enum UM_TimeSpan { ALL_TIME }

public enum UM_CollectionType { GLOBAL }

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
    public static event System.Action OnPlayerConnected;
    public static event System.Action OnPlayerDisconnected;
    public static event System.Action<UM_LeaderboardResult> ActionScoreSubmitted;

    public void Connect()
    {
        if (OnPlayerConnected != null)
        {
            OnPlayerConnected();
        }
    }

    public void SubmitScore(string leaderboardId, long score, long context)
    {
        GooglePlayManager.Instance.Scores[leaderboardId] = score;
        Debug.Log("Score submitted: " + leaderboardId + " " + score);
        if (ActionScoreSubmitted != null)
        {
            ActionScoreSubmitted(new UM_LeaderboardResult());
        }
    }

    public void ShowAchievementsUI()
    {
        GooglePlayManager.Instance.ShowAchievementsUI();
    }
}

public class UM_LeaderboardResult : SA.Common.Models.Result
{
    public UM_Leaderboard Leaderboard = new UM_Leaderboard();
}

public class UM_Leaderboard
{
    public UM_Score GetCurrentPlayerScore(UM_TimeSpan timeSpan, UM_CollectionType collection)
    {
        // An empty score on each call; the plug-in gives the player's loaded score.
        return new UM_Score();
    }
}

public class UM_Score
{
}
