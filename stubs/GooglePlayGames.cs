// Stand-in for Google Play Games (GooglePlayGames): no Google service is reached. Sign-in signs a local
// player in; the platform keeps the best score per leaderboard and the achievements reached, and its
// screens print what it holds. With offline set, sign-in and reports fail as they do without a network.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GooglePlayGames;

public class PlayGamesPlatform : Local
{
    public static PlayGamesPlatform Instance = new();
    public readonly Dictionary<string, long> scores = new();
    public readonly HashSet<string> achievements = new();
    public bool offline;
    bool signedIn;

    // Makes Play Games the platform that Social's calls go to.
    public static PlayGamesPlatform Activate()
    {
        Social.Active = Instance;
        return Instance;
    }

    public override bool authenticated => signedIn;

    public override void Authenticate(Action<bool> callback) => callback(signedIn = !offline);

    public void SignOut() => signedIn = false;

    public override void ReportScore(long score, string board, Action<bool> callback)
    {
        if (signedIn && !offline)
            scores[board] = Math.Max(score, scores.GetValueOrDefault(board, score));
        callback(signedIn && !offline);
    }

    public override void ReportProgress(string achievementID, double progress, Action<bool> callback)
    {
        if (signedIn && !offline && progress >= 100.0)
            achievements.Add(achievementID);
        callback(signedIn && !offline);
    }

    public override void ShowAchievementsUI() => Debug.Log("Achievements unlocked: " + string.Join(", ", achievements));

    public override void ShowLeaderboardUI() => Debug.Log("Best scores: " + string.Join(", ", scores.Select(pair => pair.Key + " " + pair.Value)));
}
