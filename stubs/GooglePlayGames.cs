// Stand-in for Google Play Games (GooglePlayGames), a sign-in and leaderboard service that can't
// be reached here: the player signs in as a local player, and each board keeps its best score.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
        public readonly ILocalUser localUser = new BasicApi.LocalPlayer();
        readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!best.TryGetValue(board, out long old) || score > old)
                best[board] = score;
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("[leaderboard] shown");
            foreach (KeyValuePair<string, long> entry in best)
                Debug.Log("[leaderboard] " + entry.Key + ": best " + entry.Value);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class LocalPlayer : ILocalUser
    {
        public bool authenticated { get; private set; }

        public string userName
        {
            get { return authenticated ? "Local Player" : ""; }
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}
