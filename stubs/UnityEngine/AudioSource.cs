// Stand-in for Unity's engine: sounds that play for the length of their clip and are never heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// In seconds.
        /// </summary>
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        double playedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;

        /// <summary>
        /// From Play until the clip's length has passed in unscaled time; never without a clip.
        /// </summary>
        public bool isPlaying => playing && !(clip is null) && Engine.unscaledTime - playedAt < clip.length;

        public void Play()
        {
            playing = true;
            playedAt = Engine.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
