// Stand-in for Unity's ParticleSystem: holds its play state and main module settings
// (startColor as MinMaxGradient); emits and draws nothing.
namespace UnityEngine
{
    public enum ParticleSystemGradientMode
    {
        Color,
        Gradient,
        TwoColors,
        TwoGradients,
        RandomColor
    }

    public class ParticleSystem : Component
    {
        private bool playing;
        private MinMaxGradient m_StartColor = Color.white;

        public bool isPlaying
        {
            get { return playing; }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        /// <summary>
        /// Only this system starts here; Unity's Play also starts the child particle systems by
        /// default.
        /// </summary>
        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Clear()
        {
        }

        // A handle onto the system: setting a property on a copy writes through, as in Unity.
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor
            {
                get { return system.m_StartColor; }
                set { system.m_StartColor = value; }
            }
        }

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode { get; set; }

            public Color color { get; set; }

            public Gradient gradient { get; set; }

            public MinMaxGradient(Color color)
            {
                mode = ParticleSystemGradientMode.Color;
                this.color = color;
                gradient = null;
            }

            public MinMaxGradient(Gradient gradient)
            {
                mode = ParticleSystemGradientMode.Gradient;
                color = default;
                this.gradient = gradient;
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }

            public static implicit operator MinMaxGradient(Gradient gradient)
            {
                return new MinMaxGradient(gradient);
            }
        }
    }
}
