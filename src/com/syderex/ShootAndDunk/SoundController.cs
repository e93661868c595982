/*
 * Plays sound from one scene object: Instance finds the component and caches it, PlaySound picks
 * an effect clip by its ESoundFX index and replaces any effect playing, and PlayRandomBgMusic
 * loops a random music clip on a separate source.
 */
using UnityEngine;

namespace com.syderex.ShootAndDunk
{
    /// <summary>
    /// Effects play on this object's AudioSource, music on bgAudioSource.
    /// </summary>
    public class SoundController : MonoBehaviour
    {
        private static SoundController instance;

        public static SoundController Instance
        {
            get
            {
                // Searches again whenever the cached reference is null, including after that
                // object is destroyed.
                if (instance == null)
                {
                    instance = (SoundController)FindObjectOfType(typeof(SoundController));
                }
                return instance;
            }
        }

        public AudioSource bgAudioSource;
        // One clip for each ESoundFX, in its order.
        public AudioClip[] soundClips;
        public AudioClip[] bgMusicClips;

        public void PlaySound(ESoundFX sound, bool loop = false)
        {
            AudioSource source = GetComponent<AudioSource>();
            source.clip = soundClips[(int)sound];
            source.loop = loop;
            source.Play();
        }

        public void StopAllSounds()
        {
            GetComponent<AudioSource>().Stop();
        }

        public void PlayRandomBgMusic()
        {
            // With int arguments Random.Range leaves out the maximum, so the index runs 0 to
            // Length - 1.
            bgAudioSource.clip = bgMusicClips[Random.Range(0, bgMusicClips.Length)];
            bgAudioSource.loop = true;
            bgAudioSource.Play();
        }
    }
}
