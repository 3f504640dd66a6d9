/*
 * Spawns floating text for damage, experience, currencies and mana as children of this object.
 * Each spawn first passes its position through GetNextLocation, which remembers the last three
 * text positions. When a new one lands close to one of them, it is shifted sideways and down, so
 * rapid hits do not stack. Each method then instantiates the prefab at a fixed offset and hands
 * text, height, duration, ease, colour and scale to FloatingText.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Wish {
    public class FloatingTextManager : SerializedMonoBehaviour {
        public static FloatingTextManager Instance;

        [Header("Prefabs")] [SerializeField] private FloatingText _floatingTextPrefab;

        [Header("Floating Text Settings")] [SerializeField]
        private float _height;

        [SerializeField] private float _duration;
        [SerializeField] private Ease _ease;

        [SerializeField]
        private Dictionary<DamageType, Color> _damageColors = new Dictionary<DamageType, Color>();

        [SerializeField]
        private Dictionary<DamageType, Color> _critDamageColors = new Dictionary<DamageType, Color>();

        [SerializeField] private Color orbsColor;
        [SerializeField] private Color ticketsColor;

        /// <summary>
        /// Most recent first. All start at the origin, so early texts near x = 0 are shifted too.
        /// </summary>
        private Vector3 prevLocation1;
        private Vector3 prevLocation2;
        private Vector3 prevLocation3;

        private void Awake() {
            if (!Instance)
                Instance = this;
        }

        /// <summary>
        /// The checks run in order on the already shifted x. For example, prev1.x = 2 and input.x =
        /// 2.2 differ by 0.2, so x becomes 2.4 plus up to 0.25 and y drops 0.15. The second check
        /// instead places x just past prev2 on the opposite side, up to 0.45 away.
        /// </summary>
        private Vector3 GetNextLocation(Vector3 input) {
            float prevDifference1 = input.x - prevLocation1.x;
            if (Mathf.Abs(prevDifference1) < 0.5f) {
                input.x += prevDifference1 + Random.Range(0f, 0.25f) * Mathf.Sign(prevDifference1);
                input.y -= 0.15f;
            }

            float prevDifference2 = input.x - prevLocation2.x;
            if (Mathf.Abs(prevDifference2) < 0.4f) {
                input.x -= prevDifference2 + Random.Range(0f, 0.45f) * Mathf.Sign(prevDifference2);
                input.y -= 0.15f;
            }

            float prevDifference3 = input.x - prevLocation3.x;
            if (Mathf.Abs(prevDifference3) < 0.3f) {
                input.x += prevDifference3 + Random.Range(0f, 0.65f) * Mathf.Sign(prevDifference3);
                input.y -= 0.15f;
            }

            prevLocation3 = prevLocation2;
            prevLocation2 = prevLocation1;
            // Later spawns compare against this adjusted position, not the requested one.
            prevLocation1 = input;
            return input;
        }

        public void SpawnFloatingDamageText(int damage, Vector3 position, DamageType damageType, bool crit = false) {
            // For example, a crit bleed gets scale 1 × 0.66 = 0.66 and a normal bleed 0.75 × 0.66
            // = 0.495. Bleeds also last 0.66 of the duration.
            float scale = crit ? 1f : 0.75f;
            scale *= damageType == DamageType.PlayerBleed ? 0.66f : 1f;
            float duration = _duration * (damageType == DamageType.PlayerBleed ? 0.66f : 1f);
            position = GetNextLocation(position);
            // Zero or negative damage shows as 1.
            damage = Mathf.Max(1, damage);
            FloatingText floatingText = Instantiate(_floatingTextPrefab,
                position + new Vector3(0f, -8f, -8f),
                Quaternion.identity,
                transform);
            // Heals get a leading +. The colour lookup throws if the damage type has no entry in
            // the chosen dictionary.
            floatingText.SetFloatingText(damageType == DamageType.Heal ? "+" + damage : "" + damage,
                _height,
                duration,
                _ease,
                crit ? _critDamageColors[damageType] : _damageColors[damageType],
                scale);
        }

        public void SpawnFloatingExperienceText(int experience, Vector3 position, ProfessionType profession) {
            position = GetNextLocation(position);
            FloatingText floatingText = Instantiate(_floatingTextPrefab,
                position + new Vector3(0f, -8f, -8f),
                Quaternion.identity,
                transform);
            floatingText.SetFloatingText("+" + experience + " " + profession + " exp",
                _height,
                _duration,
                _ease,
                Color.green,
                0.5f);
        }

        public void SpawnFloatingGoldText(int gold, Vector3 position) {
            position = GetNextLocation(position);
            FloatingText floatingText = Instantiate(_floatingTextPrefab,
                position + new Vector3(0f, -8f, -8f),
                Quaternion.identity,
                transform);
            // Gains get a +, yellow and scale 0.5. Zero or losses show in red at 0.8 with their
            // own sign. The text carries the TextMesh Pro gold sprite inline and lasts 1.5 times
            // the normal duration.
            floatingText.SetFloatingText((gold > 0 ? "+" : "") + gold + " <sprite=\"gold_icon\" index=0>",
                _height,
                _duration * 1.5f,
                _ease,
                gold > 0 ? Color.yellow : Color.red,
                gold > 0 ? 0.5f : 0.8f);
        }

        /// <summary>
        /// Same format as gold, with the ticket sprite and ticketsColor for gains.
        /// </summary>
        public void SpawnFloatingTicketsText(int gold, Vector3 position) {
            position = GetNextLocation(position);
            FloatingText floatingText = Instantiate(_floatingTextPrefab,
                position + new Vector3(0f, -8f, -8f),
                Quaternion.identity,
                transform);
            floatingText.SetFloatingText((gold > 0 ? "+" : "") + gold + " <sprite=\"ticket_icon\" index=0>",
                _height,
                _duration * 1.5f,
                _ease,
                gold > 0 ? ticketsColor : Color.red,
                gold > 0 ? 0.5f : 0.8f);
        }

        /// <summary>
        /// Same format as gold, with the orb sprite and orbsColor for gains.
        /// </summary>
        public void SpawnFloatingOrbsText(int gold, Vector3 position) {
            position = GetNextLocation(position);
            FloatingText floatingText = Instantiate(_floatingTextPrefab,
                position + new Vector3(0f, -8f, -8f),
                Quaternion.identity,
                transform);
            floatingText.SetFloatingText((gold > 0 ? "+" : "") + gold + " <sprite=\"orb_icon\" index=0>",
                _height,
                _duration * 1.5f,
                _ease,
                gold > 0 ? orbsColor : Color.red,
                gold > 0 ? 0.5f : 0.8f);
        }

        /// <summary>
        /// Positive amounts get a +. The colour comes from the UseMana damage entry, which must
        /// exist.
        /// </summary>
        public void SpawnFloatingManaUsageText(int amount, Vector3 position) {
            position = GetNextLocation(position);
            FloatingText floatingText = Instantiate(_floatingTextPrefab,
                position + new Vector3(0f, -8f, -8f),
                Quaternion.identity,
                transform);
            floatingText.SetFloatingText((amount > 0 ? "+" : "") + amount,
                _height,
                _duration * 1.5f,
                _ease,
                _damageColors[DamageType.UseMana],
                0.333f);
        }
    }
}
