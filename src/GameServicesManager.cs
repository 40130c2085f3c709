/*
 * Connects to platform game services and sends scores to leaderboards. Connect subscribes three
 * handlers to the cross-platform manager before asking it to connect. SubmitHighScore and
 * SubmitTotalCubesSplit send values through the same manager under two fixed leaderboard ids. The
 * Google Play and Game Center paths also subscribe first and then start the request, and a
 * successful connection on either reaches LoadLeaderboards, which loads the Google Play boards.
 * Several completion handlers unsubscribe themselves when they run, so each such subscription
 * handles one callback.
 */
using UnityEngine;

public class GameServicesManager : MonoBehaviour
{
    private GK_Leaderboard loadedLeaderboard;
    public static GameServicesManager instance;
    [Space(10)]
    string highScoreLeadID = "highscores";
    string totalcubessplitID = "totalcubessplit";

    void Awake() {
        instance = this;
    }

    // Start is called before the first frame update
    void Start() {

    }

    void OnPlayerConnected() {
        Debug.Log("Player Connected");

    }

    void OnPlayerDisconnected() {
        Debug.Log("Player Disconnected");
    }

    /// <summary>
    /// Subscribed by Connect, so it runs after each score submitted through the cross-platform
    /// manager; on success it reads the current player's all-time global score.
    /// </summary>
    void HandleActionScoreSubmitted(UM_LeaderboardResult res) {
        if(res.IsSucceeded) {
            UM_Score score = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
        } else {

        }
    }

    /// <summary>
    /// Handlers are added before Connect so that callbacks raised while connecting are caught. Each
    /// call to Connect adds them again, so a second call delivers every event twice.
    /// </summary>
    public void Connect() {
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
        UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;

        Debug.Log("calling UM_GAMESERVICE");

        UM_GameServiceManager.Instance.Connect();
    }

    void ConnectToGooglePlay() {
        // Subscribed before Connect for the same reason; this handler is not removed after it
        // fires.
        GooglePlayConnection.ActionConnectionResultReceived += OnAndroidConnected;
        GooglePlayConnection.Instance.Connect();
    }

    void ConnectToGameCenter() {
        GameCenterManager.OnScoreSubmitted += IOSScoreSubmitted;
        GameCenterManager.OnLeadrboardInfoLoaded += IOSLeaderboardSetsLoaded;
        GameCenterManager.OnAuthFinished += OnIOSConnected;

        // Init runs after the three subscriptions so the authentication and leaderboard callbacks
        // are received.
        GameCenterManager.Init();
    }

    void OnAndroidConnected(GooglePlayConnectionResult result) {
        if(result.IsSuccess) {
            LoadLeaderboards();
        } else {

        }
    }

    void OnIOSConnected(SA.Common.Models.Result res) {
        if(res.IsSucceeded) {
            // Shows the authenticated player's id and alias in a native popup before loading
            // leaderboards.
            IOSNativePopUpManager.showMessage("Player Authed ", "ID: " + GameCenterManager.Player.Id + "\nAlias: " + GameCenterManager.Player.Alias);
            LoadLeaderboards();
        } else {
            IOSNativePopUpManager.showMessage("Game Center ", "Player authentication failed");
        }
    }

    /// <summary>
    /// Both the Google Play and the Game Center success paths reach here, and it loads the Google
    /// Play boards.
    /// </summary>
    void LoadLeaderboards() {
        LoadGooglePlayLeaderboards();
    }

    void LoadGooglePlayLeaderboards() {
        GooglePlayManager.ActionLeaderboardsLoaded += AndroidLeaderboardsLoaded;
        GooglePlayManager.Instance.LoadLeaderBoards();
    }

    void LoadIOSLeaderboards() {
        GameCenterManager.OnLeaderboardSetsInfoLoaded += IOSLeaderboardSetsLoaded;
        GameCenterManager.LoadLeaderboardSetInfo();
    }

    void AndroidLeaderboardsLoaded(GooglePlayResult result) {
        // Removes itself first so later loads do not stack up extra calls; a failed result simply
        // returns.
        GooglePlayManager.ActionLeaderboardsLoaded -= AndroidLeaderboardsLoaded;

        if (!result.IsSucceeded)
        {
            return;
        }
    }

    void IOSLeaderboardsLoaded(GK_LeaderboardResult result) {
        if (result.IsSucceeded)
        {
            GK_Score score = result.Leaderboard.GetCurrentPlayerScore(GK_TimeSpan.ALL_TIME, GK_CollectionType.GLOBAL);

            IOSNativePopUpManager.showMessage("Leaderboard " + score.LeaderboardId, "Score: " + score.LongScore + "\nRank:" + score.Rank);

            ISN_Logger.Log("double score representation: " + score.DecimalFloat_2, LogType.Log);
            ISN_Logger.Log("long score representation: " + score.LongScore, LogType.Log);
        }
    }

    void IOSLeaderboardSetsLoaded(SA.Common.Models.Result res) {
        ISN_Logger.Log("OnLeaderboardSetsInfoLoaded", LogType.Log);

        // Unsubscribes from the sets-loaded event; the three fields are logged only when the
        // request succeeded.
        GameCenterManager.OnLeaderboardSetsInfoLoaded -= IOSLeaderboardSetsLoaded;
        if(res.IsSucceeded) {
            foreach(GK_LeaderboardSet set in GameCenterManager.LeaderboardSets) {
                ISN_Logger.Log(set.Title, LogType.Log);
                ISN_Logger.Log(set.Identifier, LogType.Log);
                ISN_Logger.Log(set.GroupIdentifier, LogType.Log);
            }
        }

        // With no sets there is nothing to expand; otherwise only the first set's boards are
        // loaded.
        if(GameCenterManager.LeaderboardSets.Count == 0) {
            return;
        }

        GK_LeaderboardSet firstSet = GameCenterManager.LeaderboardSets[0];
        firstSet.OnLoaderboardsInfoLoaded += IOSLoaderboardsInfoLoaded;
        firstSet.LoadLeaderBoardsInfo();
    }

    void IOSLoaderboardsInfoLoaded(ISN_LoadSetLeaderboardsInfoResult res) {
        // The handler is removed through the set carried in the result.
        res.LeaderBoardsSet.OnLoaderboardsInfoLoaded -= IOSLoaderboardsInfoLoaded;

        if(res.IsSucceeded) {
            foreach(GK_LeaderBoardInfo info in res.LeaderBoardsSet.BoardsInfo) {
                ISN_Logger.Log(info.Title, LogType.Log);
                ISN_Logger.Log(info.Description, LogType.Log);
                ISN_Logger.Log(info.Identifier, LogType.Log);
            }
        }
    }

    /// <summary>
    /// Opens the Google Play leaderboard UI directly.
    /// </summary>
    public void ShowLeaderboards() {
        ShowAndroidLeaderboards();
    }

    void ShowAndroidLeaderboards()
    {
        GooglePlayManager.Instance.ShowLeaderBoardsUI();
    }

    void ShowIOSLeaderboards() {
        GameCenterManager.ShowLeaderboards();
    }
    
    /// <summary>
    /// Sends the value to the high-score leaderboard through the cross-platform manager; the result
    /// arrives in HandleActionScoreSubmitted once Connect has subscribed it.
    /// </summary>
    public void SubmitHighScore(int val) {
        UM_GameServiceManager.Instance.SubmitScore(highScoreLeadID, val, 0);
    }

    public void SubmitTotalCubesSplit(int val) {
        UM_GameServiceManager.Instance.SubmitScore(totalcubessplitID, val, 0);
    }

    void SubmitIOSScore(string lead, int val) {
        GameCenterManager.ReportScore(val, lead);
    }

    void AndroidScoreSubmited(GP_LeaderboardResult result) {
        GooglePlayManager.ActionScoreSubmited -= AndroidScoreSubmited;

        var leaderboard = result.Leaderboard.Id;
        var message = result.Message;
    }

    void IOSScoreSubmitted(GK_LeaderboardResult result) {
        if (result.IsSucceeded)
        {
            GK_Score score = result.Leaderboard.GetCurrentPlayerScore(GK_TimeSpan.ALL_TIME, GK_CollectionType.GLOBAL);

            IOSNativePopUpManager.showMessage("Leaderboard " + score.LongScore, "Score: " + score.LongScore + "\nRank:" + score.Rank);
        }
    }

    /// <summary>
    /// Two overloads share this name, and += and -= bind whichever one matches the event's delegate
    /// type; this one removes itself after logging the outcome.
    /// </summary>
    void IOSScoreSubmitted(SA.Common.Models.Result result) {

        GameCenterManager.OnScoreSubmitted -= IOSScoreSubmitted;

        if (result.IsSucceeded)
        {
            ISN_Logger.Log("Score Submitted", LogType.Log);
        }
        else
        {
            ISN_Logger.Log("Score Submit Failed", LogType.Log);
        }
    }

}
