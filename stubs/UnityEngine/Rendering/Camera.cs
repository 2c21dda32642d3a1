// Stand-in for Unity's Camera and RenderSettings: they hold the view and fog settings; nothing is
// rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public float orthographicSize { get; set; } = 5f;

        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        public float depth { get; set; }

        public RenderTexture targetTexture { get; set; }

        public void Render()
        {
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }

        public static float fogStartDistance { get; set; }

        public static float fogEndDistance { get; set; } = 300f;
    }
}
