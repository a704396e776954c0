// Plain stand-ins for the device, the assets and the services the game talks to, none of which is here:
// iOSHapticController (haptics: a device, so nothing happens), SingleJoystickPlayerController (the joystick
// asset: only its enabled flag is used), AdNetwork (an ad network: every rewarded ad is watched to the end),
// Leaderboard (keeps the best score per board) and ShareSheet (prints what it would share).
using System;
using System.Collections.Generic;
using UnityEngine;

public class iOSHapticController
{
    public static readonly iOSHapticController instance = new iOSHapticController();
    public void TriggerImpactLight() { }
    public void TriggerImpactMedium() { }
}

public class SingleJoystickPlayerController : MonoBehaviour { }

public static class AdNetwork
{
    public static void ShowRewarded(Action onReward)
    {
        Console.WriteLine("ad: rewarded video, watched to the end");
        onReward();
    }

    public static void ShowInterstitial() => Console.WriteLine("ad: interstitial");
}

public static class Leaderboard
{
    static readonly Dictionary<string, int> best = new Dictionary<string, int>();

    public static void Report(string board, int score) => best[board] = Math.Max(score, best.GetValueOrDefault(board));
    public static void Show(string board) => Console.WriteLine("leaderboard " + board + ": best " + best.GetValueOrDefault(board));
}

public static class ShareSheet
{
    public static void Share(Texture2D picture, string text) => Console.WriteLine("share: " + picture.width + "x" + picture.height + " picture, \"" + text + "\"");
}
