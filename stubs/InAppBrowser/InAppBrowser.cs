// Stand-in for the in-app browser plugin: there is no web view; opening a page, clearing the cache
// and running JavaScript are logged.
using UnityEngine;

public static class InAppBrowser
{
    public class DisplayOptions
    {
        public bool displayURLAsPageTitle = true;
        public string pageTitle;
    }

    public static void OpenURL(string url, DisplayOptions options)
    {
        Debug.Log("[browser] open " + url + (options.displayURLAsPageTitle ? "" : " titled \"" + options.pageTitle + "\""));
    }

    public static void ClearCache()
    {
        Debug.Log("[browser] cache cleared");
    }

    public static void ExecuteJS(string jsCode)
    {
        Debug.Log("[browser] execute JS: " + jsCode);
    }
}
