using System;
using UnityEngine;

public class LikeButton : MonoBehaviour
{
    //The application identifier is the entry you set in the Bundle Identifier field.
    //In case of ios the app id is a numeric which you can get from App Manager if the game is live.

    readonly string ios_app_bundle = string.Empty;
    readonly string wp_app_bundle = string.Empty;

    readonly string android_makret_app_url = "market://details?id=";
    readonly string ios_market_app_url = "itms-apps://itunes.apple.com/app/";
    readonly string wp_market_app_url = "ms-windows-store:navigate?appid=";
    
    public void Action()
    {
        Application.OpenURL(GetAppMarketURL(GetAppBundle()));
    }
    public string GetAppBundle()
    {
        string app_bundle = string.Empty;

        switch (GetPlatform())
        {
            case CurrentPlatform.Android:
                app_bundle = Application.bundleIdentifier; //Android bundle id is set automatically
                break;
            case CurrentPlatform.iOS:
                app_bundle = ios_app_bundle;
                break;
            case CurrentPlatform.WP8:
                app_bundle = wp_app_bundle;
                break;
        }

        return app_bundle;
    }
    public string GetAppMarketURL(string app_alias)
    {
        string link = string.Empty;

        switch (GetPlatform())
        {
            case CurrentPlatform.Android:
                link = android_makret_app_url + app_alias;
                break;
            case CurrentPlatform.iOS:
                link = ios_market_app_url + app_alias;
                break;
            case CurrentPlatform.WP8:
                link = wp_market_app_url + app_alias;
                break;
        }

        return link;
    }
    CurrentPlatform GetPlatform()
    {
        CurrentPlatform cp = CurrentPlatform.Android;

#if UNITY_EDITOR || UNITY_STANDALONE

        cp = CurrentPlatform.Android;
#endif

        return cp;
    }
}
