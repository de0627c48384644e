// Plain stand-ins for the outside services: the ConsoliAds ad service (records and prints what
// is asked; a rewarded video plays through), the IAPPlugin billing (no store here: every
// request answers unpaid and no success comes back) and the GameAnalytics SDK (records and
// prints each event).
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds : UnityEngine.Object
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();
    public static event Action onRewardedVideoAdCompletedEvent;
    public readonly List<string> asked = new List<string>();

    void Ask(string what)
    {
        asked.Add(what);
        Debug.Log("Ads: " + what);
    }

    public void HideBanner() => Ask("HideBanner");
    public void ShowBanner(int placeholder) => Ask("ShowBanner");
    public void ShowInterstitial(int placeholder) => Ask("ShowInterstitial");
    public void hideAllAds() => Ask("hideAllAds");

    public void ShowRewardedVideo(int placeholder)
    {
        Ask("ShowRewardedVideo");
        onRewardedVideoAdCompletedEvent?.Invoke();
    }
}

public static class IAPPlugin
{
    public static readonly List<string> requests = new List<string>();

    public static void BuyProduct(string sku)
    {
        requests.Add(sku);
        Debug.Log("Billing: no store here, " + sku + " is not bought");
    }

    public static void RestorePurchases()
    {
        requests.Add("restore");
        Debug.Log("Billing: no store here, nothing is restored");
    }
}

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public enum GAResourceFlowType { Undefined, Source, Sink }

    public static class GameAnalytics
    {
        public static readonly List<string> events = new List<string>();

        static void Record(string e)
        {
            events.Add(e);
            Debug.Log("Analytics: " + e);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression) => Record(status + " " + progression);

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) =>
            Record(flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
    }
}
