// Stand-in for the Google Analytics plugin's GoogleAnalytics component: each hit is printed, nothing is sent.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics Instance;

    void Awake()
    {
        Instance = this;
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("GoogleAnalytics event: " + category + " / " + action + " / " + label + " / " + value);
    }

    public void LogScreen(string name)
    {
        Debug.Log("GoogleAnalytics screen: " + name);
    }
}
