using UnityEngine;

namespace Template.Helpers
{
    /// <summary>
    /// Plays sound effects through its AudioSource.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public AudioSource effectSource;

        /// <summary>
        /// A one-shot effect plays over whatever the source is playing; otherwise it replaces it.
        /// </summary>
        public void PlayEffectImmediately(AudioClip clip, bool oneShot)
        {
            if (oneShot)
            {
                effectSource.PlayOneShot(clip);
                return;
            }
            effectSource.clip = clip;
            effectSource.Play();
        }

        public void PlayEffectDelayed(float delay, AudioClip clip)
        {
            effectSource.clip = clip;
            effectSource.PlayDelayed(delay);
        }
    }
}
