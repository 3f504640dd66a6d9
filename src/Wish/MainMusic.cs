/*
 * Plays a scene's background music, keeps it alive across scene loads, and swaps between day,
 * night and cricket clips as the in-game hour changes. On start it waits for the local player,
 * settles which MainMusic instance survives, registers with AudioManager, and begins playback
 * after a delay with a volume fade-in. Every frame the AudioSource volume is rebuilt from the
 * settings levels, the faded instance volume, the static Volume and every registered multiplier.
 * Pitch is set to the static Pitch times the authored pitch. Hour-change events fade the volume to
 * zero, swap the clip, then fade back up from a fifth of the starting volume.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class MainMusic : MonoBehaviour, IDisableOnSceneUnload
    {
        /// <summary>
        /// Instances are compared by this clip: the serialized dayMusic when set, otherwise
        /// whatever clip the AudioSource currently holds.
        /// </summary>
        public AudioClip MainMusicClip => dayMusic != null ? dayMusic : _mainMusic.clip;
        public AudioSource MainMusicAudioSource => _mainMusic;

        /// <summary>
        /// Shared by all instances and multiplied together every frame, so an empty set gives a
        /// factor of 1 and any entry at 0 silences the music.
        /// </summary>
        public static HashSet<FloatRef> mainMusicMultipliers = new HashSet<FloatRef>();
        public static float Volume { get; set; } = 1f;
        public static float Pitch { get; set; } = 1f;

        [SerializeField] private AudioClip nightTimeMusic = null;
        [SerializeField] private AudioClip dayMusic = null;
        [SerializeField] private float _audioDelay = 2.5f;
        [SerializeField] private float _fadeInDuration = 5f;
        /// <summary>
        /// Captured from the AudioSource in StartMainMusic before any night check swaps the clip,
        /// so the day clip can be restored later.
        /// </summary>
        private AudioClip dayTimeMusic;

        private AudioSource _mainMusic;
        private float originalPitch;
        /// <summary>
        /// Fade level animated by the tweens, separate from the AudioSource volume that
        /// SetMusicVolume overwrites each frame.
        /// </summary>
        private float volume;
        private float startingVolume;

        private bool nightMusicPlaying;
        private bool cricketsPlaying;

        private void Awake()
        {
            transform.SetParent(null);
            _mainMusic = GetComponent<AudioSource>();

            // Read here, before SetMusicVolume first runs, so it holds the authored volume that
            // every fade targets.
            startingVolume = _mainMusic.volume;
            volume = startingVolume;

            originalPitch = _mainMusic.pitch;
            _mainMusic.Stop();
        }

        private void Start()
        {
            // If the player already exists the music starts now; otherwise it waits for the
            // owner-initialized event.
            if (Player.Instance)
                StartMainMusic();
            else
                Player.OnPlayerInitializedAsOwner += StartMainMusic;
        }

        private void StartMainMusic()
        {
            // If another instance has the same clip, this one destroys itself and stops. Any
            // instance with a different clip is destroyed, so this object's music replaces it.
            MainMusic[] mainMusics = FindObjectsOfType<MainMusic>();
            foreach (var instance in mainMusics)
            {
                if (instance != this)
                {
                    if (instance.MainMusicClip == MainMusicClip)
                    {
                        Destroy(gameObject);
                        return;
                    }
                    else
                    {
                        Destroy(instance.gameObject);

                    }
                }
            }

            DontDestroyOnLoad(gameObject);
            if (AudioManager.Instance)
            {
                AudioManager.Instance.MainMusic = this;
            }
            dayTimeMusic = _mainMusic.clip;
            if (DayCycle.Instance)
            {
                // Picks the night or cricket clip straight away, without fading, when play starts
                // at a late hour.
                CheckNightMusicImmediate(DayCycle.Instance.Time.Hour);
            }

            _mainMusic.Play();
            // The clip is assigned and started but the source stays disabled until the delayed
            // call. The final true makes the delay ignore timeScale.
            _mainMusic.enabled = false;
            DOVirtual.DelayedCall(_audioDelay, () =>
            {
                // The object may be destroyed while the delay runs.
                if (_mainMusic == null)
                {
                    return;
                }

                _mainMusic.Play();
                _mainMusic.enabled = true;

                // With a starting volume of 0.5 this ramps from 0.1 to 0.5 over _fadeInDuration,
                // which defaults to 5 seconds.
                DOVirtual.Float(startingVolume / 5f, startingVolume, _fadeInDuration, value => volume = value);

            }, true);
            SetMusicVolume();
        }

        private void Update()
        {
            SetMusicVolume();
        }

        private void SetMusicVolume()
        {
            float mainMusicMultiplier = 1;
            foreach (var multiplier in mainMusicMultipliers)
            {
                mainMusicMultiplier *= multiplier.value;
            }
            // Example: master 1, music 0.8, volume 0.5, Volume 1 and one multiplier of 0.5 give 1
            // × 0.8 × 0.5 × 1 × 0.5 = 0.2.
            _mainMusic.volume = Settings.MasterAudioLevel * Settings.MusicAudioLevel * volume * Volume * mainMusicMultiplier;
            _mainMusic.pitch = Pitch * originalPitch;
        }

        private void OnEnable()
        {
            DayCycle.OnHourChange += CheckNightMusic;
        }

        private void OnDisable()
        {
            DayCycle.OnHourChange -= CheckNightMusic;
        }

        private void CheckNightMusicImmediate(int x)
        {
            // Hour 23 or later selects crickets. Hours 20 to 22 select night music only if a night
            // clip is assigned. Earlier hours restore the day clip only when night music was
            // playing.
            if (x >= 23f && !cricketsPlaying)
            {
                nightMusicPlaying = false;
                cricketsPlaying = true;
                _mainMusic.clip = Prefabs.Instance.crickets;
                _mainMusic.Play();
            }
            else if (nightTimeMusic != null && x >= 20f && !nightMusicPlaying)
            {
                nightMusicPlaying = true;
                cricketsPlaying = false;
                _mainMusic.clip = nightTimeMusic;
                _mainMusic.Play();
            }
            else if (x < 20 || x == 24)
            {
                if (nightMusicPlaying)
                {
                    nightMusicPlaying = false;
                    cricketsPlaying = false;
                    _mainMusic.clip = dayTimeMusic;
                    _mainMusic.Play();
                }
            }
        }

        private void CheckNightMusic(int x, int minute)
        {
            // At hour 0 or 24 the fade-out only assigns the day clip and leaves both flags set.
            // The next hour below 20 then finds cricketsPlaying still true and replays the day
            // clip with a fade-in.
            if (x >= 24 || x == 0)
            {
                DOVirtual.Float(startingVolume, 0f, _fadeInDuration, value => volume = value).OnComplete(() =>
                {
                    if (!_mainMusic) return;
                    _mainMusic.clip = dayTimeMusic;
                });
            }
            else if (x >= 23f)
            {
                if (!(cricketsPlaying))
                {
                    // Flags change at once rather than in the callback, so another hour event
                    // during the fade does not start the same transition again.
                    nightMusicPlaying = false;
                    cricketsPlaying = true;
                    DOVirtual.Float(startingVolume, 0f, _fadeInDuration, value => volume = value).OnComplete(() =>
                            {
                                if (!_mainMusic) return;
                                _mainMusic.clip = Prefabs.Instance.crickets;
                                _mainMusic.Play();
                                DOVirtual.Float(startingVolume / 5f, startingVolume, _fadeInDuration, value => volume = value);

                            });
                }
            }
            else if (nightTimeMusic != null && x >= 20f)
            {
                // Also fires when crickets are playing, so a clock moved back from 23 returns to
                // night music.
                if (!(nightMusicPlaying) || cricketsPlaying)
                {
                    nightMusicPlaying = true;
                    cricketsPlaying = false;
                    DOVirtual.Float(startingVolume, 0f, _fadeInDuration, value => volume = value).OnComplete(() =>
                      {
                          if (!_mainMusic) return;
                          _mainMusic.clip = nightTimeMusic;
                          _mainMusic.Play();
                          DOVirtual.Float(startingVolume / 5f, startingVolume, _fadeInDuration, value => volume = value);
                      });
                }
            }
            else if (x < 20f)
            {
                if (nightMusicPlaying || cricketsPlaying)
                {
                    nightMusicPlaying = false;
                    cricketsPlaying = false;
                    DOVirtual.Float(startingVolume, 0f, _fadeInDuration, value => volume = value).OnComplete(() =>
                    {
                        if (!_mainMusic) return;
                        _mainMusic.clip = dayTimeMusic;
                        _mainMusic.Play();
                        DOVirtual.Float(startingVolume / 5f, startingVolume, _fadeInDuration, value => volume = value);

                    });
                }
            }
        }

        public void Disable()
        {
        }

        public int Order => 1;
    }

    /// <summary>
    /// A reference type, so a caller can keep its instance in mainMusicMultipliers and change value
    /// in place. The set compares by reference, so each object counts once.
    /// </summary>
    public class FloatRef
    {
        public float value = 0;
    }
}
