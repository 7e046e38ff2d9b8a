// Stand-in for the AdBuddiz ad service's binding: no ads are fetched or shown; each call prints
// what the game asked for.
using System;

public static class AdBuddizBinding
{
    public static void SetAndroidPublisherKey(string key) => Console.WriteLine("[ad stand-in] publisher key set");
    public static void CacheAds() => Console.WriteLine("[ad stand-in] caching ads");
    public static void ShowAd() => Console.WriteLine("[ad stand-in] ad requested");
}
