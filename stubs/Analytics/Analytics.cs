// Stand-ins for the analytics plug-ins (Playnomics, Flurry): each call writes one line.
using UnityEngine;

public class Playnomics
{
    static readonly Playnomics sInstance = new Playnomics();

    public static Playnomics GetInstance() { return sInstance; }

    public void trackEvent(string eventName, string category, string label, int value)
    {
        Debug.Log("Playnomics: " + eventName + " " + category + " " + label + " " + value);
    }
}

public static class Flurry
{
    public static void LogEvent(string eventName) { Debug.Log("Flurry: " + eventName); }
}
