// Stand-in for the iOS game-service and native pop-up plug-in: only compiles, except the pop-ups and the notification request, which print.
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public enum GK_TimeSpan { ALL_TIME }

public enum GK_CollectionType { GLOBAL }

public static class GameCenterManager
{
    public static event System.Action<GK_LeaderboardResult> OnScoreSubmitted;
    public static event System.Action<Result> OnLeadrboardInfoLoaded;
    public static event System.Action<Result> OnLeaderboardSetsInfoLoaded;
    public static event System.Action<Result> OnAuthFinished;

    public static GK_Player Player = new GK_Player();
    public static List<GK_LeaderboardSet> LeaderboardSets = new List<GK_LeaderboardSet>();

    /// <summary>
    /// These methods have empty bodies and raise none of the events; the plug-in signs in to Game
    /// Center and answers through them.
    /// </summary>
    public static void Init() { }

    public static void LoadLeaderboardSetInfo() { }

    public static void ShowLeaderboards() { }

    public static void ReportScore(long score, string leaderboardId) { }
}

public class GK_Player
{
    public string Id;
    public string Alias;
}

public class GK_Leaderboard
{
    public GK_Score GetCurrentPlayerScore(GK_TimeSpan timeSpan, GK_CollectionType collection)
    {
        // A blank score on each call; the plug-in gives the player's loaded score.
        return new GK_Score();
    }
}

public class GK_Score
{
    public string LeaderboardId;
    public long LongScore;
    public int Rank;
    public float DecimalFloat_2;
}

public class GK_LeaderboardResult : Result
{
    public GK_Leaderboard Leaderboard;
}

public class GK_LeaderboardSet
{
    public event System.Action<ISN_LoadSetLeaderboardsInfoResult> OnLoaderboardsInfoLoaded;

    public string Title;
    public string Identifier;
    public string GroupIdentifier;
    public List<GK_LeaderBoardInfo> BoardsInfo = new List<GK_LeaderBoardInfo>();

    public void LoadLeaderBoardsInfo() { }
}

public class GK_LeaderBoardInfo
{
    public string Title;
    public string Description;
    public string Identifier;
}

public class ISN_LoadSetLeaderboardsInfoResult : Result
{
    public GK_LeaderboardSet LeaderBoardsSet;
}

public static class ISN_Logger
{
    public static void Log(string message, LogType logType)
    {
        Debug.Log(message);
    }
}

public static class IOSNativePopUpManager
{
    public static void showMessage(string title, string message)
    {
        Debug.Log("Pop-up: " + title + " - " + message);
    }
}

public class ISN_LocalNotificationsController : Singleton<ISN_LocalNotificationsController>
{
    public void RequestNotificationPermissions()
    {
        Debug.Log("Notification permissions requested");
    }
}
