/*
 * Static helpers around the saved UserData. They post endlessScore to the current Facebook user's
 * scores through the Graph API, keep the best endless score, and clear the per-session endless
 * counters.
 */
using UnityEngine;
using Facebook;
using System.Collections.Generic;

public class Highscore
{
    private static bool DEBUG = false;
    public static readonly string CLASSIC_RUN_LEADERBOARD = "YOUR_CLASSIC_RUN_LEADERBOARD_ID";
    public static readonly string ENDLESS_STAGE_1_LEADERBOARD = "YOUR_ENDLESS_STAGE_1_LEADERBOARD_ID";
    public static readonly string ENDLESS_STAGE_2_LEADERBOARD = "YOUR_ENDLESS_STAGE_2_LEADERBOARD_ID";
    public static readonly string ENDLESS_STAGE_3_LEADERBOARD = "YOUR_ENDLESS_STAGE_3_LEADERBOARD_ID";
    public static readonly string ENDLESS_STAGE_4_LEADERBOARD = "YOUR_ENDLESS_STAGE_4_LEADERBOARD_ID";

    // post score to FB
    public static void postScore() {
        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter["score"] = Singleton<DataMgr>.Instance.uData.endlessScore.ToString();
        // The result is dropped here; use the overload that takes a callback to act on it.
        FB.API("/"+FB.UserId+"/scores", HttpMethod.POST, delegate(FBResult r) {
            return;
        }, parameter);
    }

    public static void postScore(FacebookDelegate callback) {
        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter["score"] = Singleton<DataMgr>.Instance.uData.endlessScore.ToString();
        FB.API("/"+FB.UserId+"/scores", HttpMethod.POST, callback, parameter);
    }

    public static void saveScore() {
        UserData data = Singleton<DataMgr>.Instance.uData;
        // Only a level-3 run can raise the record, and the float score is cast to int, so 152.9 is
        // stored as 152.
        if(data.currentLevel == 3 && data.currentScore > data.endlessScore)
        {
            // Changes memory only; the value reaches PlayerPrefs when DataMgr saves on pause or
            // quit.
            data.endlessScore = (int)data.currentScore;
        }
    }

    public static void resetEndlessSessionData()
    {
        Singleton<DataMgr>.Instance.uData.currentEndlessSessionCoin = 0;
        Singleton<DataMgr>.Instance.uData.currentEndlessSessionCombo = 0;
        Singleton<DataMgr>.Instance.uData.currentEndlessSessionDistance = 0;
    }
}
