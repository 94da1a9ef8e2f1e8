// Stand-ins for the smaller vendor plug-ins the scripts call: EasyTouch's switch, the mobile-native
// Amazon device check, the StoreKit call tracker, the Skwirl rewards SDK and the Atomic Pup button
// corner. Each does nothing but what its callers need and writes a line where it is called.
using System;
using UnityEngine;

public enum AtomicPupButtonCorner { LOWER_LEFT, LOWER_RIGHT, UPPER_LEFT, UPPER_RIGHT }

public static class EasyTouchController
{
    public static bool enable = true;
}

public class MN_AmazonHelper
{
    public static MN_AmazonHelper instance = new MN_AmazonHelper();

    /// <summary>This is no Amazon device: the second action runs.</summary>
    public void DoesAmazonDevice(Action onAmazon, Action onOther) { onOther(); }
}

public class StoreKitCallerWithJSONFeedback
{
    public static StoreKitCallerWithJSONFeedback instance = new StoreKitCallerWithJSONFeedback();

    public void trackStoreKitCallWithJSONFeedback(string url, string caller)
    {
        Debug.Log("StoreKit tracking: " + caller + " " + url);
    }
}

public static class QUASANIXSkwirlRedeem
{
    public static void SkwirlEvent(string eventName, GameObject source)
    {
        Debug.Log("Skwirl: " + eventName + " from " + source.name);
    }
}

public static class QUASANIXSkwirlMoneyCenter
{
    public const string APP_CODE = "arcade_";
}
