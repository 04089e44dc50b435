// Stand-in for the AdStir ad SDK: a rewarded video loads, plays and reports complete; interstitials print.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdstirVideoReward
{
    public static Action<int> OnLoad, OnStart, OnFailToLoad, OnComplete, OnCancel, OnClose;
    static readonly HashSet<int> loaded = new HashSet<int>();

    public static void SetMediaUserID(string userId) { Console.WriteLine("[Adstir] media user " + userId); }
    public static void Init(string media, int[] spots) { Console.WriteLine("[Adstir] Init " + media + " spots " + string.Join(",", spots)); }
    public static void AndroidPause() { Console.WriteLine("[Adstir] pause"); }
    public static void AndroidResume() { Console.WriteLine("[Adstir] resume"); }

    public static void Load(int spot)
    {
        Console.WriteLine("[Adstir] Load " + spot);
        PluginRunner.Later(() => { loaded.Add(spot); OnLoad?.Invoke(spot); });
    }

    // Start, complete and close follow on three frames.
    public static void Show(int spot)
    {
        // Plays no video: a spot loaded earlier always runs on to OnComplete and OnCancel is never
        // raised, whereas the SDK shows a real ad that the player can cancel.
        Console.WriteLine("[Adstir] Show " + spot);
        if (!loaded.Remove(spot)) { PluginRunner.Later(() => OnFailToLoad?.Invoke(spot)); return; }
        PluginRunner.Later(() =>
        {
            OnStart?.Invoke(spot);
            PluginRunner.Later(() =>
            {
                Console.WriteLine("[Adstir] video played to the end");
                OnComplete?.Invoke(spot);
                PluginRunner.Later(() => OnClose?.Invoke(spot));
            });
        });
    }
}

public class AdstirInterstitialPlugin : MonoBehaviour
{
    public void ShowAd() { Console.WriteLine("[Adstir] interstitial shown"); }
}
