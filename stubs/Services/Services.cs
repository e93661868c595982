// Plain stand-ins for the outside services (not the real SDKs): ads, the native dialog and share
// sheet, the leaderboard and billing. Each prints what it was asked to do.
using System;
using System.Collections.Generic;
using UnityEngine;

// Stand-in for the ads SDK.
public class KMADManager
{
    public static readonly KMADManager Instance = new KMADManager();

    public void InitAD() { Debug.Log("[ads] init"); }

    public void ShowAD() { Debug.Log("[ads] show interstitial"); }

    public void ShowMoreApps() { Debug.Log("[ads] show more apps"); }
}

public enum EKMDialogType
{
    OK,
    OKCancel,
}

// Stand-in for the native dialog and share sheet. A dialog waits until Answer is called; OK runs
// its callback, Cancel drops it.
public class KM3rdSDKManager
{
    public static readonly KM3rdSDKManager Instance = new KM3rdSDKManager();

    public string dialogMessage;
    Action dialogCallback;

    public void PopUpDialog(EKMDialogType type, string message, Action callback)
    {
        dialogMessage = message;
        dialogCallback = callback;
        Debug.Log("[dialog] " + message + (type == EKMDialogType.OK ? " [OK]" : " [OK] [Cancel]"));
    }

    public void Answer(bool ok)
    {
        Action callback = dialogCallback;
        dialogMessage = null;
        dialogCallback = null;
        if (ok) callback?.Invoke();
    }

    public void ShareByNative() { Debug.Log("[share] native share sheet"); }
}

// Stand-in for the leaderboard: it keeps the best score reported for each board.
public class GameCenterController
{
    public static readonly GameCenterController Instance = new GameCenterController();

    public readonly Dictionary<string, int> scores = new Dictionary<string, int>();

    public void ReportScore(string leaderboardId, int score)
    {
        scores[leaderboardId] = Math.Max(score, scores.GetValueOrDefault(leaderboardId));
        Debug.Log("[leaderboard] report " + leaderboardId + " = " + score);
    }

    public void ShowLeaderboard()
    {
        Debug.Log("[leaderboard] " + (scores.Count == 0 ? "no scores" : string.Join(", ", scores)));
    }
}

// Stand-in for billing: every purchase and restore answers unpaid and grants nothing.
public class IAPController
{
    public static readonly IAPController Instance = new IAPController();

    public void DoBuyIAP(string productId) { Debug.Log("[billing] " + productId + ": not paid"); }

    public void DoRestoreIAP() { Debug.Log("[billing] restore: nothing paid"); }
}
