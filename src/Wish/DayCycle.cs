/*
 * Runs the in-game clock, which is stored in the current world save, and drives everything that
 * depends on it. Each frame, Update advances the time by the play settings' day speed and holds it
 * at 23:50 while players are not ready to sleep. It calls DayEnd once the clock reaches the next
 * day, fires hour and half-hour events, and refreshes the HUD texts, currency counters, weather
 * icon and global light. Dates stay inside February of successive years so that each year counts
 * 28 days. previousDay and nextDay bound the current day; SetInitialTime and UpdateTime rebuild
 * them, and Update does nothing until Initialize has run.
 */
using DG.Tweening;
using QFSW.QC;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Wish
{
    /// <summary>
    /// The very low execution order makes this component update before scripts with the default
    /// order, so they read this frame's time.
    /// </summary>
    [DefaultExecutionOrder(-10000)]
    public class DayCycle : SingletonBehaviour<DayCycle>, IInitializeOnSceneLoad
    {
        /// <summary>
        /// Hour at which each in-game day begins; it is also the earliest hour at which the player
        /// counts as awake.
        /// </summary>
        public const int dayStart = 6;
        /// <summary>
        /// LerpLightSettings adds this to hours after midnight, so light keyframes for the night
        /// past midnight use hours 24 and up.
        /// </summary>
        public const int dayEnd = 24;

        /// <summary>
        /// Invoked by DayStart, and by Initialize the first time an instance initializes.
        /// </summary>
        public static UnityEngine.Events.UnityAction OnDayStart;
        public static UnityEngine.Events.UnityAction OnDayEnd;
        /// <summary>
        /// Receives the hour and minute, once when the hour changes and once more at minute 30.
        /// </summary>
        public static UnityEngine.Events.UnityAction<int, int> OnHourChange;


        /// <summary>
        /// Static, so once any instance has initialized it stays true across scene loads. Update
        /// does nothing until it is set, and SetInitialTime only adjusts the saved hour while it is
        /// still false.
        /// </summary>
        static bool _initialized = false;

        [Header("Time Settings")]
        [Sirenix.OdinInspector.OnValueChanged("SetNormalizedTime")]
        [SerializeField, Range(0, 1)] float _normalizedTime = 0;

        /// <summary>
        /// Displayed currency amounts, which UpdateMoneyText eases toward the saved totals.
        /// </summary>
        float moneyCount;
        float ticketsCount;
        float orbsCount;

        [Header("Light Settings")]
        [SerializeField] Light _globalLight;
        /// <summary>
        /// Base keyframes of light colour and intensity by hour, which LerpLightSettings
        /// interpolates.
        /// </summary>
        [SerializeField] LightSettings[] _lightSettings;

        /// <summary>
        /// Keyframes used for the visible light instead of the base set; null means the base set is
        /// used.
        /// </summary>
        LightSettings[] _overrideLightSettings;

        [SerializeField] Vector3 _dayStartRotation;
        [SerializeField] Vector3 _dayEndRotation;

        /// <summary>
        /// Fixed light used when the day cycle is disabled in the play settings.
        /// </summary>
        LightSettings _dayLightSettings = new LightSettings()
        {
            globalLightColor = Color.white,
            globalLightIntensity = 1.05f,
            hour = 0
        };

        public Light GlobalLight => _globalLight;

        [Header("References")]
        [SerializeField] TextMeshProUGUI _dayTMP;
        [SerializeField] TextMeshProUGUI _weekdayTMP;
        [SerializeField] TextMeshProUGUI _timeTMP;

        [SerializeField] TextMeshProUGUI _moneyTMP;
        [SerializeField] TextMeshProUGUI _ticketsTMP;
        [SerializeField] TextMeshProUGUI _orbsTMP;

        [SerializeField] GameObject _money;
        [SerializeField] GameObject _tickets;
        [SerializeField] GameObject _orbs;

        [SerializeField] Image _weatherImage;
        [SerializeField] Sprite _dayImage;
        [SerializeField] Sprite _nightImage;
        [SerializeField] Sprite _rainingDayImage;
        [SerializeField] Sprite _rainingNightImage;


        #region TIME

        /// <summary>
        /// Reads and writes the saved world time directly, so every change here becomes part of the
        /// save.
        /// </summary>
        public DateTime Time
        {
            get
            {
                return SingletonBehaviour<GameSave>.Instance.CurrentWorld.time;
            }
            set
            {
                SingletonBehaviour<GameSave>.Instance.CurrentWorld.time = value;
            }
        }

        /// <summary>
        /// When false, Update stops advancing the clock but still runs the bedtime and day-end
        /// checks.
        /// </summary>
        public bool IncrementTime { get; set; } = true;

        /// <summary>
        /// Starts at an impossible hour so that the first Update always fires OnHourChange.
        /// </summary>
        int previousHour = -999;

        public static int Day
        {
            get
            {
                return DayFromTime(SingletonBehaviour<GameSave>.Instance.CurrentWorld.time);
            }
        }

        /// <summary>
        /// Counts 28 days per year, which works because dates are kept in February. Example: 3
        /// February of year 2 gives 3 + (2 - 1) * 28 = 31.
        /// </summary>
        public static int DayFromTime(DateTime time)
        {
            return time.Day + (time.Year - 1) * 28;
        }

        /// <summary>
        /// 06:00 of the current in-game day; NormalizedTime and the 23:50 holds are measured from
        /// it.
        /// </summary>
        DateTime previousDay;
        /// <summary>
        /// A date whose DayFromTime is one more than previousDay's; reaching it ends the day.
        /// </summary>
        DateTime nextDay;

        /// <summary>
        /// Set by the first Initialize so that later calls don't fire OnDayStart again.
        /// </summary>
        bool dayStarted;

        /// <summary>
        /// Fraction of 24 hours elapsed since previousDay at 06:00. For example, 18:00 gives 0.5
        /// and midnight gives 0.75. The setter moves the clock relative to the same start.
        /// </summary>
        public float NormalizedTime
        {
            get
            {
                return (float)(Time - previousDay).TotalSeconds / 86400;
            }
            set
            {
                Time = previousDay.AddSeconds((double)value * 86400);
            }
        }

        public static float TimeMultiplier
        {
            get
            {
                return PlaySettingsManager.PlaySettings.daySpeed / 38 / 60 / 60;
            }
        }

        void Update()
        {
            // Nothing runs, the clock included, before Initialize has set the flag or while no
            // local player exists.
            if (!_initialized || !Player.Instance)
                return;

            // While a day transition is in progress, the clock, HUD and lighting are all frozen.
            if (TransitioningDays)
                return;

            // Stays true in single player. In multiplayer it is true only if every networked
            // player has flagged ready to sleep.
            bool allPlayersReadyToSleep = true;

            if (GameManager.Multiplayer)
            {
                foreach (var player in NetworkGameManager.Instance.networkPlayers.Values)
                {
                    if (!player.networkObject.readyToSleep)
                    {
                        allPlayersReadyToSleep = false;
                        break;
                    }
                }
            }

            // The clock then advances by deltaTime × daySpeed × this factor seconds, at half that
            // rate from 23:50 on. It advances only on the host or in single player, only outside
            // cutscenes in single player, and past 23:00 only once all players are ready.
            float dayMultiplier = GetDayMultiplierFromSettings();

            // Pause on dialogue
            if (Settings.PauseDuringDialogue && DialogueController.Instance && DialogueController.Instance.DialogueOnGoing)
                dayMultiplier = 0;

            // Increment time only if cutscene is not currently playing
            if (GameManager.Multiplayer || (!Cutscene.Active
 && !Cutscene.WithinMultipartCutscene))
            {
                // If most of players are not ready to sleep restrict time past 23:00
                if ((allPlayersReadyToSleep || Time.Hour < 23) && IncrementTime)
                    if (!GameManager.Multiplayer || GameManager.Host)
                        if (Time.Hour >= 23 && Time.Minute >= 50)
                            Time = Time.AddSeconds(UnityEngine.Time.deltaTime * PlaySettingsManager.PlaySettings.daySpeed * dayMultiplier * 0.5f);
                        else
                            Time = Time.AddSeconds(UnityEngine.Time.deltaTime * PlaySettingsManager.PlaySettings.daySpeed * dayMultiplier);
            }

            // The condition below treats any hour before dayStart, and any time from 23:50 on, as
            // past bedtime. This flag skips the day-end check for the frame when the multiplayer
            // hold applies.
            bool heldBeforeDayEnd = false;

            // If the player should no longer be awake
            if (!(Time.Hour >= dayStart && (Time.Hour < 23 || Time.Minute < 50)))
            {
                // Passed out
                if (GameManager.Multiplayer && NetworkGameManager.Instance.networkPlayers.Count >= 1)
                {
                    // While any networked player is still awake, the clock is pinned to 23:50 of
                    // the current day instead of passing midnight.
                    if (!DayEnding && !allPlayersReadyToSleep)
                    {
                        Time = new DateTime(previousDay.Year, previousDay.Month, previousDay.Day, 23, 50, 0, DateTimeKind.Utc).ToUniversalTime();
                        heldBeforeDayEnd = true;
                    }
                }
                else if (!Player.Instance.ReadyToSleep)
                {
                    // In single player the clock is pinned to 23:50 until the player is ready to
                    // sleep. For example, at 23:51 with the player still up, the time snaps back
                    // to 23:50 every frame.
                    Time = new DateTime(previousDay.Year, previousDay.Month, previousDay.Day, 23, 50, 0, DateTimeKind.Utc).ToUniversalTime();
                }
            }

            // If denoted time is on the next day it's day end
            if (!heldBeforeDayEnd && DayFromTime(Time) >= DayFromTime(nextDay))
            {
                // In multiplayer the day ends only once everyone is ready; otherwise the clock is
                // held at 23:50.
                if (GameManager.Multiplayer && NetworkGameManager.Instance.networkPlayers.Count >= 1)
                {
                    if (!DayEnding)
                    {
                        if (!allPlayersReadyToSleep)
                        {
                            Time = new DateTime(previousDay.Year, previousDay.Month, previousDay.Day, 23, 50, 0, DateTimeKind.Utc).ToUniversalTime();
                        }
                        else
                        {
                            DayEnd();
                        }
                    }
                }
                else
                {
                    // DayEnd runs once. While DayEnding is still set, the clock is put back to
                    // 23:50, so DayEnd's jump to midnight does not trigger it again.
                    if (!DayEnding)
                    {
                        DayEnd();
                    }
                    else
                    {
                        Time = new DateTime(previousDay.Year, previousDay.Month, previousDay.Day, 23, 50, 0, DateTimeKind.Utc).ToUniversalTime();
                    }
                }
            }

            if (Time.Hour != previousHour)
            {
                previousHour = Time.Hour;
                // Reset so that the half-hour event can fire once within the new hour.
                sent30MinuteEvent = false;
                OnHourChange?.Invoke(previousHour, Time.Minute);
            }
            else if (Time.Minute == 30 && !sent30MinuteEvent)
            {
                // Keeps the minute-30 event from firing on every frame of that minute.
                sent30MinuteEvent = true;
                OnHourChange?.Invoke(previousHour, Time.Minute);
            }

            // Update matches text
            _dayTMP.text = "Day " + Day;
            // Weekday name in the current culture, cut to at most three letters.
            string weekday = Time.ToString("dddd");
            _weekdayTMP.text = weekday.Substring(0, Mathf.Min(3, weekday.Length));

            UpdateTimeText();
            UpdateMoneyText();

            // Set lighting settings
            if (_globalLight != null)
            {
                // An active override replaces the computed light entirely. LerpLightSettings is
                // not called in that case, so the light is not rotated that frame.
                if (OverrideLightSettings)
                {
                    _globalLight.color = OverrideColor;
                    _globalLight.intensity = OverrideIntensity;
                }
                else
                {
                    // The first pass over the base keyframes records the outdoor intensity. The
                    // second pass then applies the override set, or the base set again, to the
                    // light that is actually shown.
                    LerpLightSettings(_lightSettings);
                    OutsideLightIntensity = _globalLight.intensity;
                    LerpLightSettings(_overrideLightSettings ?? _lightSettings);
                }

                // Skipped while the player sleeps, so shaders keep the last value.
                if (!Player.Instance.Sleeping)
                {
                    Shader.SetGlobalFloat("_GlobalLightIntensity", _globalLight.intensity);
                }
            }

            // Update weather image
            if (Time.Hour >= 20)
            {
                // The night icons are used from 20:00; hours before 20, including those after
                // midnight, show the day icons. The rain icon follows the saved flag, not the
                // scene's Raining.
                _weatherImage.sprite = WorldRaining ? _rainingNightImage : _nightImage;
            }
            else
            {
                _weatherImage.sprite = WorldRaining ? _rainingDayImage : _dayImage;
            }
        }

        bool sent30MinuteEvent = false;

        #endregion

        #region SYNC TIME

        /// <summary>
        /// Returns 1/2, 2/3, 1, 4/3 or 5/3 for settings 1 to 5, and 1 for any other value.
        /// </summary>
        float GetDayMultiplierFromSettings()
        {
            switch (Settings.DaySpeed)
            {
                default:
                    return 1;
                case 1:
                    return 1f / 2f;
                case 2:
                    return 2f / 3f;
                case 3:
                    return 1f;
                case 4:
                    return 4f / 3f;
                case 5:
                    return 5f / 3f;
            }
        }

        #endregion

        /// <summary>
        /// Each counter drops at once when the saved total falls, and otherwise eases toward it by
        /// 2 × deltaTime per frame. For example, going from 0 toward 100 coins at a deltaTime of
        /// 0.016, it moves to 3.2 and shows 3.
        /// </summary>
        private void UpdateMoneyText()
        {
            if (moneyCount > SingletonBehaviour<GameSave>.Instance.CurrentWorld.coins)
                moneyCount = SingletonBehaviour<GameSave>.Instance.CurrentWorld.coins;
            else
                moneyCount = Mathf.Lerp(moneyCount, (float)SingletonBehaviour<GameSave>.Instance.CurrentWorld.coins, 2f * UnityEngine.Time.deltaTime);

            _moneyTMP.text = Mathf.RoundToInt(moneyCount).ToString();

            if (ticketsCount > SingletonBehaviour<GameSave>.Instance.CurrentWorld.tickets)
                ticketsCount = SingletonBehaviour<GameSave>.Instance.CurrentWorld.tickets;
            else
                ticketsCount = Mathf.Lerp(ticketsCount, (float)SingletonBehaviour<GameSave>.Instance.CurrentWorld.tickets, 2f * UnityEngine.Time.deltaTime);

            _ticketsTMP.text = Mathf.RoundToInt(ticketsCount).ToString();

            if (orbsCount > SingletonBehaviour<GameSave>.Instance.CurrentWorld.orbs)
                orbsCount = SingletonBehaviour<GameSave>.Instance.CurrentWorld.orbs;
            else
                orbsCount = Mathf.Lerp(orbsCount, (float)SingletonBehaviour<GameSave>.Instance.CurrentWorld.orbs, 2f * UnityEngine.Time.deltaTime);

            _orbsTMP.text = Mathf.RoundToInt(orbsCount).ToString();
        }

        Vector2 originalTimePosition;

        /// <summary>
        /// Stores the time label's rest position so it can be restored when the shake stops.
        /// </summary>
        void Awake()
        {
            originalTimePosition = _timeTMP.transform.localPosition;
        }

        Tween shakeTimeTween;

        /// <summary>
        /// Shows a 12-hour time with the minutes floored to tens, so 21:47 shows as 09: 40 PM. From
        /// 22:00 the text is red, and from 23:00 the label shakes.
        /// </summary>
        private void UpdateTimeText()
        {
            if (Time.Hour >= 22)
            {
                _timeTMP.text = "<color=red>" + Time.ToString("hh: ") + ((Time.Minute / 10) * 10).ToString("00") + Time.ToString(" tt");
            }
            else
                _timeTMP.text = Time.ToString("hh: ") + ((Time.Minute / 10) * 10).ToString("00") + Time.ToString(" tt");

            if (Time.Hour >= 23)
            {
                // The endlessly looping shake is created only once per stretch after 23:00.
                if (shakeTimeTween == null)
                    shakeTimeTween = _timeTMP.transform.DOShakePosition(1, 0.75f, 20, 90, false, false).SetLoops(-1);
            }
            else
            {
                if (shakeTimeTween != null)
                {
                    // Killing the tween leaves the label wherever the shake left it, which is why
                    // its position is reset.
                    shakeTimeTween.Kill();
                    _timeTMP.transform.localPosition = originalTimePosition;
                }

                shakeTimeTween = null;
            }
        }

        #region DAY / NIGHT

        /// <summary>
        /// Advances to the next day first, so OnDayStart handlers see the new date.
        /// </summary>
        void DayStart()
        {
            UpdateTime();
            OnDayStart?.Invoke();
        }

        /// <summary>
        /// Moves to the next day and starts it at dayStart. The date is kept in February, and
        /// leaving February or reaching Feb 29 moves to Feb 1 of the next year, so DayFromTime
        /// counts each year as 28 days.
        /// </summary>
        public void UpdateTime()
        {
            Debug.Log("Update Time");
            // Example in a non-leap year: 28 February plus one day is 1 March, which is outside
            // February, so the clock moves to 1 February of the next year at 06:00. In a leap
            // year, 29 February triggers the same move.
            previousDay = previousDay.AddDays(1);

            if (previousDay.Month != 2 || previousDay.Day > 28)
            {
                Time = new DateTime(previousDay.Year + 1, 2, 1, dayStart, 0, 0, DateTimeKind.Utc).ToUniversalTime();
            }
            else
            {
                Time = new DateTime(previousDay.Year, previousDay.Month, previousDay.Day, dayStart, 0, 0, DateTimeKind.Utc).ToUniversalTime();
            }

            // The new day's 06:00 becomes the reference for NormalizedTime and the 23:50 holds.
            previousDay = Time;

            nextDay = previousDay.AddDays(1);

            // When the following calendar day leaves February, it moves a year forward, keeping
            // its month and day. For example, previousDay 28 February of year 1 gives 1 March of
            // year 2, whose day number 1 + 28 = 29 is one past 28.
            if (nextDay.Month != 2)
            {
                Debug.Log("Next month");
                nextDay = new DateTime(nextDay.Year + 1, nextDay.Month, nextDay.Day, nextDay.Hour, 0, 0, DateTimeKind.Utc).ToUniversalTime();
            }

            // Only the owner writes the "DayN" progress flags, one for every day from 1 up to the
            // current day.
            if (GameManager.Owner)
            {
                for (int i = 1; i <= Day; i++)
                {
                    SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld("Day" + i, true, true);
                }
            }

        }

        public void Initialize()
        {
            // Both lights are looked up by object name in the loaded scene; a missing GlobalLight
            // object makes this line throw.
            _globalLight = GameObject.Find("GlobalLight").GetComponent<Light>();
            sunDialLightGO = GameObject.Find("SunDialLight");

            // The time bounds are set before the lighting and before _initialized lets Update run.
            SetInitialTime();
            // Passing the base array makes it the override set as well.
            SetLightSettings(_lightSettings);

            // Seeding the counters with the saved totals avoids a count-up animation after a scene
            // load.
            moneyCount = SingletonBehaviour<GameSave>.Instance.CurrentWorld.coins;
            orbsCount = SingletonBehaviour<GameSave>.Instance.CurrentWorld.orbs;
            ticketsCount = SingletonBehaviour<GameSave>.Instance.CurrentWorld.tickets;

            if (SceneSettingsManager.Instance.GetCurrentSceneSettings != null)
            {
                // Only the currency of the current town type is shown.
                CurrentTownType = SceneSettingsManager.Instance.GetCurrentSceneSettings.townType;

                _money.SetActive(CurrentTownType == TownType.SunHaven);
                _tickets.SetActive(CurrentTownType == TownType.Withergate);
                _orbs.SetActive(CurrentTownType == TownType.Nelvari);
            }

            SetRainingFromSave();

            _initialized = true;

            // OnDayStart fires here only on the first Initialize of this instance.
            if (!dayStarted)
            {
                OnDayStart?.Invoke();
            }

            dayStarted = true;
        }

        public int Order => 1;

        public static void RollForRain()
        {
            // Rain needs day 5 or later, at least three days since the last rainy day, and a pass
            // of Utilities.Chance(0.125f). For example, after rain on day 10 the earliest next
            // rain is day 13. Any other outcome stores the flag as false.
            if (Day >= 5 && SingletonBehaviour<GameSave>.Instance.GetProgressIntWorld("LastDayRaining") + 2 < Day && Utilities.Chance(0.125f))
            {
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld("Raining", true, true);
                SingletonBehaviour<GameSave>.Instance.SetProgressIntWorld("LastDayRaining", Day, true);
            }
            else
            {
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld("Raining", false, true);
            }
        }

        /// <summary>
        /// Updates both the scene's lighting flag and the saved world flag.
        /// </summary>
        public void SetToRaining(bool raining)
        {
            Raining = raining;
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld("Raining", raining, true);
        }

        /// <summary>
        /// Set by DayEnd; while it is true, Update holds the clock at 23:50.
        /// </summary>
        public bool DayEnding { get; set; } = false;

        /// <summary>
        /// Saved flag used for the weather icon; Raining is the per-scene flag used for lighting.
        /// </summary>
        public bool WorldRaining => SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld("Raining");

        /// <summary>
        /// Rain only affects lighting in scenes whose settings exist and are not interior.
        /// </summary>
        public void SetRainingFromSave()
        {
            if (SceneSettingsManager.Instance.GetCurrentSceneSettings && !SceneSettingsManager.Instance.GetCurrentSceneSettings.interior)
            {
                Raining = SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld("Raining");
            }
            else
            {
                Raining = false;
            }
        }

        /// <summary>
        /// Only moves the clock; the next Update handles any day end this causes.
        /// </summary>
        public void AddTime(float days)
        {
            Time = Time.AddDays(days);
        }

        public void GoToNextDay()
        {
            DayStart();
        }
        #endregion

        #region LIGHT

        /// <summary>
        /// Intensity from the base keyframes before any override, recorded by Update each frame.
        /// </summary>
        public float OutsideLightIntensity { get; private set; }

        /// <summary>
        /// Keyframe index kept between frames; if no pair brackets the current hour, the previous
        /// value is reused.
        /// </summary>
        int currentLight;

        /// <summary>
        /// Stores the override keyframes and resets the shadow strength and softness. Nothing is
        /// stored when there is no global light.
        /// </summary>
        public void SetLightSettings(LightSettings[] newLightSettings)
        {
            if (_globalLight == null)
                return;
            this._overrideLightSettings = newLightSettings;

            _globalLight.shadowStrength = 0.5f;
            _globalLight.shadows = LightShadows.Soft;
        }

        /// <summary>
        /// Also turns light rotation back on.
        /// </summary>
        public void RemoveLightSettings()
        {
            if (_globalLight == null)
                return;

            this._overrideLightSettings = null;
            _globalLight.shadows = LightShadows.Soft;
            _globalLight.shadowStrength = 0.5f;
            rotateLight = true;
        }

        /// <summary>
        /// On the first initialization only, a saved hour from 0 to 5, or 23, is moved to 23:00 of
        /// the same date. This puts the loaded time inside the window between dayStart and 23:50.
        /// </summary>
        void SetInitialTime()
        {
            if (!_initialized)
            {
                int hour = Time.Hour;
                int minute = Time.Minute;
                if (Time.Hour == 0 || Time.Hour == 23 || (Time.Hour > 0 && Time.Hour < dayStart))
                {
                    hour = 23;
                    minute = 0;
                }

                Time = new DateTime(Time.Year, Time.Month, Time.Day, hour, minute, Time.Second, DateTimeKind.Utc).ToUniversalTime();
            }

            // The current date at 06:00 when the hour is 6 or later, otherwise the day before,
            // never below day 1. For example, 12 February at 14:00 gives 12 February at 06:00.
            previousDay = new DateTime(Time.Year, Time.Month, Math.Max(Time.Hour >= dayStart ? Time.Day : Time.Day - 1, 1), dayStart, 0, 0, DateTimeKind.Utc).ToUniversalTime();
            nextDay = previousDay.AddDays(1);

            // Same February roll-over as in UpdateTime.
            if (nextDay.Month != 2)
            {
                Debug.Log("Next month1");
                nextDay = new DateTime(nextDay.Year + 1, nextDay.Month, nextDay.Day, nextDay.Hour, 0, 0, DateTimeKind.Utc).ToUniversalTime();
            }

            // Unlike UpdateTime, this sets the "DayN" flags without checking ownership.
            for (int i = 1; i <= Day; i++)
            {
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld("Day" + i, true, true);
            }
        }

        /// <summary>
        /// Sets the light's colour and intensity from the keyframes, scaled by the scene's light
        /// multiplier, then rotates the light along the day.
        /// </summary>
        void LerpLightSettings(LightSettings[] actualLightSettings)
        {
            float lightMultiplier = 1;

            if (SceneSettingsManager.Instance.GetCurrentSceneSettings != null)
                lightMultiplier = SceneSettingsManager.Instance.GetCurrentSceneSettings.globalLightMultiplier;

            if (!PlaySettingsManager.PlaySettings.enableDayCycle)
            {
                _globalLight.color = _dayLightSettings.globalLightColor;
                _globalLight.intensity = _dayLightSettings.globalLightIntensity * lightMultiplier;
                _globalLight.shadowStrength = 0.6f;
            }
            else
            {
                // A single keyframe gives a constant light, with no rain tint.
                if (actualLightSettings.Length == 1)
                {
                    _globalLight.color = actualLightSettings[0].globalLightColor;
                    _globalLight.intensity = actualLightSettings[0].globalLightIntensity * lightMultiplier;
                }
                else
                {
                    // After midnight the day of month equals nextDay's, so 24 is added. For
                    // example, 01:30 becomes hour 25, which matches keyframes placed past 24.
                    int actualHour = Time.Hour;
                    if (Time.Day == nextDay.Day)
                        actualHour += dayEnd;

                    // Takes the first pair whose later keyframe comes after the current hour,
                    // which relies on the keyframes being in ascending hour order.
                    for (int i = 0; i < actualLightSettings.Length - 1; i++)
                    {
                        if (actualLightSettings[i + 1].hour > actualHour)
                        {
                            currentLight = i;
                            break;
                        }
                    }

                    float prevTime = (float)(actualLightSettings[currentLight].hour * 3600);
                    float nextTime = (float)(actualLightSettings[currentLight + 1].hour * 3600);

                    // Example: with keyframes at 18 and 20 and a time of 19:30, the fraction is
                    // (70200 - 64800) / 7200 = 0.75, truncated to two decimals. The unclamped
                    // lerps extrapolate beyond the pair.
                    float totalTime = ((actualHour * 3600) + (Time.Minute * 60) + Time.Second - prevTime) / (nextTime - prevTime);
                    totalTime = (int)(totalTime * 100f) / 100f;

                    _globalLight.color = Color.LerpUnclamped(actualLightSettings[currentLight].globalLightColor, actualLightSettings[currentLight + 1].globalLightColor, totalTime);
                    _globalLight.intensity = Mathf.LerpUnclamped(actualLightSettings[currentLight].globalLightIntensity,
                                                                                 actualLightSettings[currentLight + 1].globalLightIntensity, totalTime) * lightMultiplier;

                    // Rain dims the light by a quarter, caps it at 0.8, and shifts its colour 22%
                    // toward blue.
                    if (Raining)
                    {
                        _globalLight.intensity = Mathf.Clamp(_globalLight.intensity * 0.75f, 0, 0.8f);
                        _globalLight.color = Color.Lerp(_globalLight.color, Color.blue, 0.22f);
                    }
                }
            }


            if (rotateLight)
            {
                float normalizedTime = NormalizedTime;
                // Rounds down to steps of 1/(100 × keyframe count), for example 1/400 with four
                // keyframes, so the light turns in small jumps.
                normalizedTime = (int)(normalizedTime * 100f * actualLightSettings.Length) / (100f * actualLightSettings.Length);
                _globalLight.transform.eulerAngles = Vector3.Slerp(_dayStartRotation, _dayEndRotation, normalizedTime);


                if (!sunDialLightGO)
                    return;
                Light sunDial = sunDialLightGO.GetComponent<Light>();
                // From 05:00 to 12:59 the sun dial blends by the minute between hand-set poses for
                // each hour. Its intensity rises from the light's own to 1.3 times it between
                // 10:00 and 13:00. At other hours the sun dial keeps its last state.
                switch (Time.Hour)
                {
                    case 5:
                        sunDial.transform.eulerAngles = Vector3.Slerp(new Vector3(6.5f, -45.4f, 0), new Vector3(-12.7f, -39.28f, 0), Time.Minute / 60f);
                        sunDial.intensity = _globalLight.intensity * Mathf.Lerp(1, 1, Time.Minute / 60f);
                        break;
                    case 6:
                        sunDial.transform.eulerAngles = Vector3.Slerp(new Vector3(-12.7f, -39.28f, 0), new Vector3(-28.9f, -24.9f, 0), Time.Minute / 60f);
                        sunDial.intensity = _globalLight.intensity * Mathf.Lerp(1, 1, Time.Minute / 60f);
                        break;
                    case 7:
                        sunDial.transform.eulerAngles = Vector3.Slerp(new Vector3(-28.9f, -24.9f, 0), new Vector3(-35f, -4.4f, 0), Time.Minute / 60f);
                        sunDial.intensity = _globalLight.intensity * Mathf.Lerp(1, 1, Time.Minute / 60f);
                        break;
                    case 8:
                        sunDial.transform.eulerAngles = Vector3.Slerp(new Vector3(-35f, -4.4f, 0), new Vector3(-27.2f, 18.1f, 0), Time.Minute / 60f);
                        sunDial.intensity = _globalLight.intensity * Mathf.Lerp(1, 1, Time.Minute / 60f);
                        break;
                    case 9:
                        sunDial.transform.eulerAngles = Vector3.Slerp(new Vector3(-27.2f, 18.1f, 0), new Vector3(-7.4f, 33.9f, 0), Time.Minute / 60f);
                        sunDial.intensity = _globalLight.intensity * Mathf.Lerp(1, 1, Time.Minute / 60f);
                        break;
                    case 10:
                        sunDial.transform.eulerAngles = Vector3.Slerp(new Vector3(-7.4f, 33.9f, 0), new Vector3(15.1f, 41.86f, 0), Time.Minute / 60f);
                        sunDial.intensity = _globalLight.intensity * Mathf.Lerp(1f, 1.05f, Time.Minute / 60f);
                        break;
                    case 11:
                        sunDial.transform.eulerAngles = Vector3.Slerp(new Vector3(15.1f, 41.86f, 0), new Vector3(35.3f, 41.2f, 0), Time.Minute / 60f);
                        sunDial.intensity = _globalLight.intensity * Mathf.Lerp(1.05f, 1.1f, Time.Minute / 60f);
                        break;
                    case 12:
                        sunDial.transform.eulerAngles = Vector3.Slerp(new Vector3(35.3f, 41.2f, 0), new Vector3(46.6f, 43.4f, 0), Time.Minute / 60f);
                        sunDial.intensity = _globalLight.intensity * Mathf.Lerp(1.1f, 1.3f, Time.Minute / 60f);
                        break;
                }
            }
            else
            {
                // With rotation off, the light and the sun dial are fixed at 66% of the way along
                // the day path.
                _globalLight.transform.eulerAngles = Vector3.Slerp(_dayStartRotation, _dayEndRotation, 0.66f);
                if (sunDialLightGO)
                {

                    Light sunDial = sunDialLightGO.GetComponent<Light>();
                    sunDial.transform.eulerAngles = Vector3.Slerp(_dayStartRotation, _dayEndRotation, 0.66f);
                    sunDial.intensity = _globalLight.intensity * 1.3f;
                }
            }
        }

        #endregion

        #region Day End

        /// <summary>
        /// While this is true, Update returns immediately.
        /// </summary>
        public bool TransitioningDays { get; set; } = false;

        /// <summary>
        /// Listeners run before DayEnding is set and before the clock jumps to midnight of
        /// nextDay's date, so they still see the old time. If the end-of-day screen is skipped,
        /// sleep is skipped and DayEnding is cleared at once; otherwise the player passes out and
        /// DayEnding stays set.
        /// </summary>
        void DayEnd()
        {
            Debug.Log("Day End");

            OnDayEnd?.Invoke();

            DayEnding = true;

            Time = new DateTime(nextDay.Year, nextDay.Month, nextDay.Day, 0, 0, 0, DateTimeKind.Utc).ToUniversalTime();

            if (PlaySettingsManager.PlaySettings.skipEndOfDayScreen)
            {
                Player.Instance.SkipSleep();
                DayEnding = false;
            }
            else
            {
                Player.Instance.PassOut();
            }
        }

        #endregion

        /// <summary>
        /// When true, Update uses OverrideColor and OverrideIntensity as they are, with no
        /// keyframes, scene multiplier, rain tint or rotation.
        /// </summary>
        public bool OverrideLightSettings { get; set; } = false;
        public float OverrideIntensity { get; set; } = 1;
        public Color OverrideColor { get; set; } = Color.white;



        /// <summary>
        /// Called by the inspector's value-changed hook on _normalizedTime.
        /// </summary>
        void SetNormalizedTime()
        {
            NormalizedTime = _normalizedTime;
        }

        /// <summary>
        /// Per-scene rain flag for lighting, set from the save by SetRainingFromSave or directly by
        /// SetToRaining.
        /// </summary>
        public bool Raining { get; set; } = false;

        /// <summary>
        /// When false, LerpLightSettings holds the light at a fixed angle.
        /// </summary>
        public bool rotateLight = true;
        public TownType CurrentTownType { get; set; }

        /// <summary>
        /// Found by name in Initialize; when it is missing, the sun dial steps are skipped.
        /// </summary>
        GameObject sunDialLightGO;
    }
}
