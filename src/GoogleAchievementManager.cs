using System;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Signs the player in to Google Play Games and keeps the achievement progress the server reports.
/// A successful sign-in is remembered in PlayerPrefs "GoogleSignIn" = "ok", so the next start tries
/// again; what a failure means for the next start is the caller's to decide (Game.SignInSuccess).
/// </summary>
public class GoogleAchievementManager : BaseManager
{
    /// <summary>
    /// Steps reached per achievement, as the server last reported them.
    /// </summary>
    private static readonly Dictionary<string, int> _steps = new Dictionary<string, int>();

    public static bool IsSignedIn { get; private set; }

    /// <summary>
    /// Asks Google Play Games to sign in and hands the outcome to the callback, whatever it is.
    /// </summary>
    public static void TryToSignIn(Action<bool> callback)
    {
        PlayGamesPlatform.Instance.Authenticate(success =>
        {
            IsSignedIn = success;
            if (success)
            {
                PlayerPrefs.SetString("GoogleSignIn", "ok");
                PlayerPrefs.Save();
            }
            if (callback != null)
            {
                callback(success);
            }
        });
    }

    /// <summary>
    /// Stores the steps the server counts for an achievement; progress only grows. When signed in,
    /// the steps kept are reported to Google Play Games.
    /// </summary>
    public static void SetAchivement(string achievementId, int steps)
    {
        if (string.IsNullOrEmpty(achievementId))
        {
            return;
        }
        int known;
        if (!_steps.TryGetValue(achievementId, out known) || steps > known)
        {
            _steps[achievementId] = steps;
        }
        if (IsSignedIn)
        {
            PlayGamesPlatform.Instance.SetStepsAtLeast(achievementId, _steps[achievementId],
                success => CoreBase.Log("Achievement {0} reported: {1}", achievementId, success));
        }
    }

    /// <summary>
    /// The number an achievement key ends with ("..._12" gives 12), which indexes the achievement
    /// names of the language; 0 when the key ends with no number.
    /// </summary>
    public static int GetAchievementId(string achievement)
    {
        if (string.IsNullOrEmpty(achievement))
        {
            return 0;
        }
        int start = achievement.Length;
        while (start > 0 && char.IsDigit(achievement[start - 1]))
        {
            start--;
        }
        int id;
        return int.TryParse(achievement.Substring(start), out id) ? id : 0;
    }
}
