// Stands in for UnityEngine.AudioSource: which clip plays, looping and muted (there is no speaker; a placeholder clip has no length, so only a looping one keeps playing).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool played;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }

        public bool isPlaying => played && loop;

        // Unity plays nothing from a disabled source or an inactive object.
        public void Play()
        {
            played = clip != null && enabled && gameObject.activeInHierarchy;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
