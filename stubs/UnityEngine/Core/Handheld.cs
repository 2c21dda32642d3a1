// Stand-in for Unity's Handheld: Vibrate is logged.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Vibrate");
        }
    }
}
