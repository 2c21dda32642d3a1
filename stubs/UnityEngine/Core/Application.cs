// Stand-in for Unity's Application: OpenURL is logged; platform (Android unless the host sets another),
// and a fixed identifier.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;

        public static string identifier
        {
            get { return "com.example.game"; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }
}
