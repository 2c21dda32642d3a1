// Stand-in for Unity's Screen: the size the host sets (StandInHost.SetScreen), 1080x1920 by default.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1080;

        public static int height { get; internal set; } = 1920;
    }
}
