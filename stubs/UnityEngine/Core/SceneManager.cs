// Stand-in for Unity's SceneManager: LoadScene asks StandInHost to swap scenes at the end of the frame
// (scene objects destroyed, the registered builder run).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            StandInHost.RequestScene(sceneName);
        }
    }
}
