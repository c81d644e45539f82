// Stand-in for Prime31's Play Game Services plug-in (PlayGameServices, GPGManager): local sign-in, achievements and scores in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayGameServices
{
    static bool signedIn;
    static Dictionary<string, int> achievementSteps = new Dictionary<string, int>();
    static HashSet<string> unlocked = new HashSet<string>();
    static Dictionary<string, long> bestScores = new Dictionary<string, long>();

    public static void enableDebugLog(bool shouldEnable)
    {
    }

    public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
    {
    }

    // Signs the local player in; authenticationSucceededEvent follows on a later frame.
    public static void authenticate()
    {
        // Sign-in always succeeds here, as LocalPlayer, with no sign-in screen; a failure comes
        // only from GPGManager.RaiseAuthenticationFailed.
        Player.Later(() =>
        {
            signedIn = true;
            Debug.Log("PlayGameServices: signed in as LocalPlayer");
            GPGManager.RaiseAuthenticationSucceeded("LocalPlayer");
        });
    }

    public static bool isSignedIn()
    {
        return signedIn;
    }

    public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
    {
        unlocked.Add(achievementId);
    }

    public static void incrementAchievement(string achievementId, int numSteps)
    {
        int steps;
        achievementSteps.TryGetValue(achievementId, out steps);
        // Steps only add up here; reaching the achievement's total steps does not unlock it, as it
        // does on Play Games.
        achievementSteps[achievementId] = steps + numSteps;
    }

    // Keeps the best score of each leaderboard.
    public static void submitScore(string leaderboardId, long score, string scoreTag)
    {
        // Here a higher score always counts as best and scoreTag is ignored, though a Play Games
        // leaderboard can rank lower scores first.
        long best;
        if (!bestScores.TryGetValue(leaderboardId, out best) || score > best)
        {
            bestScores[leaderboardId] = score;
        }
    }

    /// <summary>
    /// Logs the list instead of opening the Play Games achievements screen; showLeaderboards does
    /// the same for scores.
    /// </summary>
    public static void showAchievements()
    {
        if (!signedIn)
        {
            Debug.Log("PlayGameServices: achievements need sign-in");
            return;
        }
        List<string> ids = new List<string>(unlocked);
        foreach (string id in achievementSteps.Keys)
        {
            if (!unlocked.Contains(id)) ids.Add(id);
        }
        ids.Sort(StringComparer.Ordinal);
        Debug.Log("PlayGameServices: achievements (" + ids.Count + ")");
        foreach (string id in ids)
        {
            int steps;
            achievementSteps.TryGetValue(id, out steps);
            Debug.Log("  " + id + ": " + (unlocked.Contains(id) ? "unlocked" : steps + " steps"));
        }
    }

    public static void showLeaderboards()
    {
        if (!signedIn)
        {
            Debug.Log("PlayGameServices: leaderboards need sign-in");
            return;
        }
        List<string> ids = new List<string>(bestScores.Keys);
        ids.Sort(StringComparer.Ordinal);
        Debug.Log("PlayGameServices: leaderboards (" + ids.Count + ")");
        foreach (string id in ids)
        {
            Debug.Log("  " + id + ": " + bestScores[id]);
        }
    }

    internal static void SignOut()
    {
        signedIn = false;
    }

    internal static void ResetState()
    {
        signedIn = false;
        achievementSteps.Clear();
        unlocked.Clear();
        bestScores.Clear();
    }
}

// Prime31's GPGManager: the plug-in's events. Tests raise the ones the stand-in never raises by itself.
public static class GPGManager
{
    public static event Action<string> authenticationSucceededEvent;
    public static event Action<string> authenticationFailedEvent;
    public static event Action userSignedOutEvent;
    public static event Action<string> reloadDataForKeySucceededEvent;
    public static event Action<string> reloadDataForKeyFailedEvent;

    static void Raise(Action<string> handler, string param)
    {
        if (handler != null) handler(param);
    }

    internal static void RaiseAuthenticationSucceeded(string param)
    {
        Raise(authenticationSucceededEvent, param);
    }

    // Test hook: sign-in failed with that error ("Canceled" when the player backed out).
    public static void RaiseAuthenticationFailed(string error)
    {
        Raise(authenticationFailedEvent, error);
    }

    // Test hook: the player signed out.
    public static void RaiseUserSignedOut()
    {
        PlayGameServices.SignOut();
        if (userSignedOutEvent != null) userSignedOutEvent();
    }

    public static void RaiseReloadDataForKeySucceeded(string param)
    {
        Raise(reloadDataForKeySucceededEvent, param);
    }

    public static void RaiseReloadDataForKeyFailed(string error)
    {
        Raise(reloadDataForKeyFailedEvent, error);
    }

    internal static void ResetState()
    {
        authenticationSucceededEvent = null;
        authenticationFailedEvent = null;
        userSignedOutEvent = null;
        reloadDataForKeySucceededEvent = null;
        reloadDataForKeyFailedEvent = null;
    }
}
