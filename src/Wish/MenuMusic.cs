/*
 * Plays the menu music after a delay, fading it in from a fifth of its set volume, and scales it
 * every frame by the master and music volume settings.
 */
using DG.Tweening;
using UnityEngine;

namespace Wish
{
    public class MenuMusic : MonoBehaviour
    {
        [SerializeField]
        float _audioDelay = 2.5f;

        [SerializeField]
        float _fadeInDuration = 5;

        AudioSource _mainMusic;

        float volume;
        float startingVolume;

        void Awake()
        {
            // Detaches from its parent so the object sits at the scene root.
            transform.SetParent(null);
            _mainMusic = GetComponent<AudioSource>();
            _mainMusic.Stop();
            startingVolume = _mainMusic.volume;
            volume = startingVolume;

            // The callback checks that the source still exists, since the object may be destroyed
            // before the delay ends.
            DOVirtual.DelayedCall(_audioDelay, () =>
            {
                if (_mainMusic == null)
                    return;

                _mainMusic.Play();
                _mainMusic.enabled = true;

                // Only the local volume is tweened; Update combines it with the settings each
                // frame.
                DOVirtual.Float(startingVolume / 5, startingVolume, _fadeInDuration, value => volume = value);
            });
        }

        void Update()
        {
            SetMusicVolume();
        }

        void SetMusicVolume()
        {
            _mainMusic.volume = Settings.MasterAudioLevel * Settings.MusicAudioLevel * volume;
        }
    }
}
