using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine.SocialPlatforms;


public class LeaderboardManager : MonoBehaviour {
    public static LeaderboardManager instance;

    public static string staticLeaderboardIdForScore = "";
    public static string staticLeaderboardIdForLevels = "";

    public  string iosScoreLeaderboard = "";
    public  string androidScoreLeaderboard = "";

    public  string iosLevelsLeaderboard = "";
    public  string androidLevelsLeaderboard = "";



    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        staticLeaderboardIdForScore = androidScoreLeaderboard;
        staticLeaderboardIdForLevels = androidLevelsLeaderboard;
        #if UNITY_IOS
        staticLeaderboardIdForScore = iosScoreLeaderboard;
        staticLeaderboardIdForLevels = iosLevelsLeaderboard;
        #endif

  
    }
    void Start()
    {
        Login();


    }

    public void Login()
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // Authenticate and register a ProcessAuthentication callback
            // This call needs to be made before we can proceed to other calls in the Social API

            PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("We're signed in! Welcome " + PlayGamesPlatform.Instance.localUser.userName);                 
                }
                else
                {
                    Debug.Log("Game services Sign-in Failure");
                }
            });
        }
        else
        {
            Debug.Log("You're already signed in.");
        }

    }

    public static void reportScore(int score, string leaderboardId)
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportScore(score, leaderboardId, (bool success) =>
            {

                if (success)
                    Debug.Log("Score Posted to LeaderBoard");
                else Debug.Log("Score posting failed");
            });
        }

    }

    public void showLeaderboard()
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            #if UNITY_EDITOR
                        Debug.Log("N/a in editor build");
            #endif
            PlayGamesPlatform.Instance.ShowLeaderboardUI();

        }
        else Login();
    }
}
