// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network is reached. It plays a phone that
// supports ads; an ad is ready once initialised, and showing one prints that it ran.
using System;

namespace UnityEngine.Advertisements;

public static class Advertisement
{
    static bool initialized;

    public static bool isSupported => true;

    public static void Initialize(string gameId, bool testMode)
    {
        initialized = true;
        Debug.Log("Ads initialised for " + gameId);
    }

    public static bool IsReady(string zoneId) => initialized;

    public static void Show(string zoneId, ShowOptions options)
    {
        Debug.Log("An ad ran in " + zoneId);
        options.resultCallback(ShowResult.Finished);
    }
}

public class ShowOptions
{
    public Action<ShowResult> resultCallback;
}

public enum ShowResult { Failed, Skipped, Finished }
