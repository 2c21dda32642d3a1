/*
 * Opens pageToOpen in an in-app browser with a fixed page title instead of the URL; a second
 * button clears that browser's cache.
 */
using UnityEngine;

public class BrowserOpener : MonoBehaviour
{

    public string pageToOpen = "http://www.google.com";

    public void OnButtonClicked()
    {
        var options = new InAppBrowser.DisplayOptions();
        options.displayURLAsPageTitle = false;
        options.pageTitle = "InAppBrowser example";
        InAppBrowser.OpenURL(pageToOpen, options);
    }

    public void OnClearCacheClicked()
    {
        InAppBrowser.ClearCache();
    }
}
