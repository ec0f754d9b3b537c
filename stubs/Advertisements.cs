// Stand-in for the engine's ad service: no ads are fetched; Show writes that an ad was shown and
// reports it as watched to the end.
using System;

namespace UnityEngine.Advertisements {

public enum ShowResult { Failed, Skipped, Finished }

public class ShowOptions {
    public bool pause;
    public Action<ShowResult> resultCallback;
}

public static class Advertisement {
    public static bool isSupported = true;
    public static bool allowPrecache;
    static bool initialized;

    public static void Initialize(string gameId, bool testMode) => initialized = true;
    public static bool isReady() => initialized;

    public static void Show(string zoneId, ShowOptions options) {
        Console.WriteLine("ad shown");
        options.resultCallback?.Invoke(ShowResult.Finished);
    }
}
}
