// Stand-in for the in-app browser plugin's bridge object: the scene component through which a page's
// JavaScript messages reach the game (onJSCallback). With no web view, no page sends any.
using UnityEngine;
using UnityEngine.Events;

public class InAppBrowserBridge : MonoBehaviour
{
    public UnityEvent<string> onJSCallback = new UnityEvent<string>();
}
