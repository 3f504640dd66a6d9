/*
 * While enabled, registers a distance-based multiplier in MainMusic.mainMusicMultipliers and plays
 * its own audio source. The multiplier is 0 within minDistance of the player and rises linearly to
 * 1 at maxDistance.
 */
using UnityEngine;

namespace Wish
{
    public class MusicZone : MonoBehaviour
    {
        public float minDistance;
        public float maxDistance;

        AudioSource audioSource;

        float originalVolume;

        FloatRef mainMusicMultiplier = new FloatRef() { value = 1 };

        void Update()
        {
            float distance = (Player.Instance.Graphics.position - this.transform.position).magnitude;

            // Example: with minDistance 5 and maxDistance 15, a player 10 away gives 0.5.
            float newMultiplier = (distance - minDistance) / (maxDistance - minDistance);

            newMultiplier = Mathf.Clamp(newMultiplier, 0, 1);

            mainMusicMultiplier.value = newMultiplier;

            // The zone's own volume depends only on the volume settings, not on distance.
            audioSource.volume = originalVolume * Settings.MasterAudioLevel * Settings.MusicAudioLevel;
        }

        void OnEnable()
        {
            audioSource = GetComponent<AudioSource>();

            originalVolume = audioSource.volume;

            audioSource.Play();

            MainMusic.mainMusicMultipliers.Add(mainMusicMultiplier);
        }

        void OnDisable()
        {
            // Removing the same reference undoes the registration made in OnEnable.
            MainMusic.mainMusicMultipliers.Remove(mainMusicMultiplier);
        }
    }
}
