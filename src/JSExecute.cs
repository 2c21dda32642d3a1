/*
 * Listens on the first InAppBrowserBridge's JavaScript callback and, when a message equals exactly
 * "ping", logs it and runs javaScriptCode in the in-app browser.
 */
using UnityEngine;

public class JSExecute : MonoBehaviour
{
    public string javaScriptCode = "alert('pong!')";

    void Start()
    {
        FindObjectOfType<InAppBrowserBridge>().onJSCallback.AddListener(OnMessageFromJS);
    }

    private void OnMessageFromJS(string jsMessage)
    {
        if (jsMessage.Equals("ping"))
        {
            Debug.Log("Ping message received!");
            InAppBrowser.ExecuteJS(javaScriptCode);
        }
    }
}
