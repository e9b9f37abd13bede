// Stand-in for the ad and channel SDK (TJAds, TJApp, TJCfg, TJSDKBase, TJ.DevKit.TJDK): it shows no ad and opens
// no store, it logs what was asked. Its settings come from the environment: TJ_CHANNEL (empty when unset) and
// TJ_AD_OPEN (on unless it is 0).
using System;
using BelviNia.Rate;
using UnityEngine;

public static class TJAds
{
    public enum Place { ToTheBack_IN_GAME }

    public class Param
    {
        public Place place;
    }

    public static void ShowBanner(Param param) => Debug.Log("TJAds: banner asked for, place " + param.place);
    public static void ShowNormal(Param param) => Debug.Log("TJAds: interstitial asked for");
}

public static class TJApp
{
    public static string channel => Environment.GetEnvironmentVariable("TJ_CHANNEL") ?? "";
    public static void Quit() => Application.Quit();
}

public static class TJCfg
{
    public static bool adOpen => Environment.GetEnvironmentVariable("TJ_AD_OPEN") != "0";
}

public class TJSDKBase
{
    public static TJSDKBase Instance { get; } = new TJSDKBase();
    public void ShowToast(string text) => Debug.Log("TJSDK: toast " + text);
    public void RateGame(RateApp.Channel channel) => Debug.Log("TJSDK: store page asked for, channel " + channel);
}

namespace TJ.DevKit
{
    public static class TJDK
    {
        static GameObject go;

        // The SDK's own GameObject, made on first use and kept across loads.
        public static GameObject GO
        {
            get
            {
                if (go == null)
                {
                    go = new GameObject("TJDK");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                }
                return go;
            }
        }
    }
}
