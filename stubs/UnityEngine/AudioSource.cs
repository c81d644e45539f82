// Stand-in for Unity 4's UnityEngine.AudioSource, AudioClip and ParticleSystem (no sound, no particles: state only).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        bool playing;
        float startedAt;

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public bool isPlaying
        {
            // Compares elapsed Time.time with clip.length only; unlike Unity, pitch does not
            // change this length.
            get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); }
        }
    }

    public class ParticleSystem : Component
    {
        bool playing;

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public bool isPlaying
        {
            get { return playing; }
        }
    }
}
