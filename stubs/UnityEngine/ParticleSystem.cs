// Stand-in for Unity's engine: whether particles play and in which colour; none is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        Color startColor = new Color(1f, 1f, 1f, 1f);

        public bool isPlaying { get; private set; }

        public MainModule main => new MainModule(this);

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// Writes through to its system, as in Unity.
        /// </summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor
            {
                get { return system.startColor; }
                set { system.startColor = value; }
            }
        }
    }
}
