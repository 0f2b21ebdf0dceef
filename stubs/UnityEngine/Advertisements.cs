// A plain stand-in for Unity Ads, so that the game's scripts run here. No ad network is reached:
// with nothing set no ad is ready and a shown ad reports Failed.
using System;

namespace UnityEngine.Advertisements;

public enum ShowResult { Failed, Skipped, Finished }

public class ShowOptions
{
    public Action<ShowResult> resultCallback;
}

public static class Advertisement
{
    static ShowResult? next;

    // What the next shown ad reports; only the example's or a test's own call sets it.
    public static void SetNextResult(ShowResult result) => next = result;

    public static bool IsReady() => next != null;

    public static void Show(ShowOptions options) => Show(null, options);

    public static void Show(string placementId, ShowOptions options)
    {
        ShowResult result = next ?? ShowResult.Failed;
        next = null;
        options.resultCallback?.Invoke(result);
    }
}
