// Stand-in for the Google Universal Analytics plugin: each hit is written as one log line.
using UnityEngine;

public class GoogleUniversalAnalytics
{
    public static GoogleUniversalAnalytics Instance = new GoogleUniversalAnalytics();

    public void sendEventHit(string category, string action, string label = null, int value = -1)
    {
        Debug.Log("Analytics event: " + category + "/" + action + "/" + label + "/" + value);
    }

    public void sendAppScreenHit(string screen)
    {
        Debug.Log("Analytics screen: " + screen);
    }

    public void sendSocialHit(string network, string action, string target)
    {
        Debug.Log("Analytics social: " + network + "/" + action + "/" + target);
    }
}
