/*
 * Plays the game's audio in four ways: one-off effects on temporary objects, looping sources the
 * caller keeps, pooled 3D one-shots keyed by clip, and a looping "record" track that mutes
 * MainMusic while it plays. PlayRecord and StopRecord switch MainMusic.Volume between 0 and 1.
 * Initialize applies that choice again on scene load, so a record keeps the music muted across
 * loads. Effect volumes are scaled by Settings once, when the call is made. The record's volume is
 * read from Settings again every frame in Update.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Wish
{
    public class AudioManager : MonoBehaviour, IInitializeOnSceneLoad, IDisableOnSceneUnload
    {
        /// <summary>
        /// Set by the first instance to Awake; a later instance destroys only its own AudioManager
        /// component, not its GameObject.
        /// </summary>
        public static AudioManager Instance;

        /// <summary>
        /// One pooled 3D source per clip. amountOfPlays counts plays that overlap and lowers the
        /// volume of each new play; destroyTween is the pending cleanup, and every new play pushes
        /// it back.
        /// </summary>
        public class AudioInfo
        {
            public AudioSource source;
            public float volume;
            public int amountOfPlays;
            public Tween destroyTween;
        }

        /// <summary>
        /// Maps each clip to its live pooled source; the same tween that destroys the source's
        /// object also removes its entry.
        /// </summary>
        private Dictionary<AudioClip, AudioInfo> _audioClips = new Dictionary<AudioClip, AudioInfo>();

        [SerializeField]
        AudioSource _battleMusicPrefab;

        public MainMusic MainMusic { get; set; }

        private AudioSource recordAudioSource;

        private void Awake()
        {
            if (!Instance)
                Instance = this;
            else
                Destroy(this);

            MainMusic.Volume = 1f;
        }

        private void Update()
        {
            // The 0.25 factor matches the volume PlayRecord passes, so changes to the master or
            // music level take effect while a record is playing.
            if (recordAudioSource)
                recordAudioSource.volume = Settings.MasterAudioLevel * Settings.MusicAudioLevel * 0.25f;
        }

        /// <summary>
        /// Creates a throwaway source that is destroyed after delay plus clip.length; a nonzero
        /// delay is given in seconds.
        /// </summary>
        public AudioSource PlayAudio(AudioClip clip, float volume = 0.25f, float delay = 0)
        {
            // Instantiate empty game object to play the SFX on:
            GameObject SFXPlayer = new GameObject();

            AudioSource audioSource = SFXPlayer.AddComponent<AudioSource>();
            audioSource.clip = clip;
            audioSource.volume = volume * Settings.MasterAudioLevel * Settings.SoundEffectsAudioLevel;

            // Play SFX on the newly created game object
            if (delay == 0)
                audioSource.Play();
            else
                audioSource.PlayDelayed(delay);

            // Destroy the SFX game object when the SFX is done playing
            Destroy(SFXPlayer, delay + clip.length);

            return audioSource;
        }

        /// <summary>
        /// Like PlayAudio, but the source loops and nothing here destroys it; the caller must
        /// destroy the returned source's object, as StopRecord does.
        /// </summary>
        public AudioSource PlayAudioDontDestroy(AudioClip clip, float volume = 0.25f, float delay = 0)
        {
            // Instantiate empty game object to play the SFX on:
            GameObject SFXPlayer = new GameObject();

            AudioSource audioSource = SFXPlayer.AddComponent<AudioSource>();
            audioSource.clip = clip;
            audioSource.loop = true;
            audioSource.volume = volume * Settings.MasterAudioLevel * Settings.SoundEffectsAudioLevel;

            // Play SFX on the newly created game object
            if (delay == 0)
                audioSource.Play();
            else
                audioSource.PlayDelayed(delay);

            return audioSource;
        }

        public AudioSource PlayOneShot(AudioClip clip, Vector3 position, float volume = 0.25f, float delayRange = 0.1f, float pitchMin = 1f, float pitchMax = 1f)
        {
            if (clip == null)
                return null;

            // A clip that is already sounding reuses its source, moved to the new position; on
            // this path the volume argument is ignored.
            if (_audioClips.TryGetValue(clip, out AudioInfo info))
            {
                info.source.transform.position = position;
                float delay = UnityEngine.Random.Range(0f, delayRange);
                info.amountOfPlays++;
                DOVirtual.DelayedCall(delay, () =>
                {
                    info.source.pitch = UnityEngine.Random.Range(pitchMin, pitchMax);
                    // Volume falls as more plays overlap: with one play the factor is 1/3.25 + 0.5
                    // ≈ 0.81, with two it is 1/4.5 + 0.5 ≈ 0.72, and it approaches 0.5. The count
                    // is read when the delayed play fires, so it includes plays queued in the
                    // meantime.
                    info.source.PlayOneShot(clip, Settings.MasterAudioLevel * Settings.SoundEffectsAudioLevel * (1f / (info.amountOfPlays * 1.25f + 2) + 0.5f));
                    DOVirtual.DelayedCall(clip.length, () =>
                    {
                        info.amountOfPlays--;
                    });
                });
                // Cancels the previous cleanup and waits clip.length + delayRange, the latest time
                // a delayed play here can still be sounding, so the source is not destroyed
                // mid-play.
                info.destroyTween.Kill();
                info.destroyTween = DOVirtual.DelayedCall(clip.length + delayRange, () =>
                {
                    Destroy(info.source.gameObject);
                    _audioClips.Remove(clip);
                });
                return info.source;
            }
            var go = new GameObject(clip.name);
            // The pooled source survives scene loads, so its cleanup tween can still destroy it
            // and remove the dictionary entry afterwards.
            DontDestroyOnLoad(go);
            var audioSource = go.AddComponent<AudioSource>();
            audioSource.volume = volume;
            audioSource.pitch = UnityEngine.Random.Range(pitchMin, pitchMax);
            // Fully 3D with linear rolloff: full volume within 7.5 units, silent beyond 15, and no
            // Doppler shift.
            audioSource.spatialBlend = 1;
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.minDistance = 7.5f;
            audioSource.maxDistance = 15f;
            audioSource.dopplerLevel = 0;
            audioSource.spread = 120;
            audioSource.transform.position = position;
            audioSource.PlayOneShot(clip, Settings.MasterAudioLevel * Settings.SoundEffectsAudioLevel);
            _audioClips.Add(clip,
            new AudioInfo
            {
                source = audioSource,
                amountOfPlays = 1,
                destroyTween = DOVirtual.DelayedCall(clip.length, () =>
                {
                    Destroy(go);
                    _audioClips.Remove(clip);
                })
            });
            return audioSource;
        }

        public void PlayRecord(AudioClip audioClip)
        {
            MainMusic.Volume = 0;

            // Only one record source exists at a time; an earlier one is destroyed before the new
            // looping source is stored.
            if (recordAudioSource)
                Destroy(recordAudioSource.gameObject);

            recordAudioSource = PlayAudioDontDestroy(audioClip, 0.25f);
        }

        public void StopRecord()
        {
            MainMusic.Volume = 1;
            if (recordAudioSource)
            {
                Destroy(recordAudioSource.gameObject);
                recordAudioSource = null;
            }
        }

        /// <summary>
        /// Scene-load hook: keeps the music muted if a record source still exists, otherwise
        /// restores full volume.
        /// </summary>
        public void Initialize()
        {
            if (recordAudioSource)
                MainMusic.Volume = 0;
            else
                MainMusic.Volume = 1f;
        }

        public void Disable()
        {
        }

        public int Order => 1;
    }
}
