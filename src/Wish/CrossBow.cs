/*
 * Crossbow weapon. The primary attack fires a fanned volley whose size and element come from
 * Combat profession nodes, and the secondary attack spends mana on a ten-arrow rain. The shooter
 * broadcasts the volley as serialized CrossbowData through Player.useEvent, and other clients
 * replay it in ReceiveUseEvent. Both sides share ShootCrossbowArrows for timing and FireArrow for
 * spawning, and only the local side attaches damage stats.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using ZeroFormatter;

namespace Wish {
    public class CrossBow : Weapon {
        [SerializeField] private Sprite[] _crossBowSprites;

        [Header("Arrow Settings")]
        [SerializeField] private GameObject _arrowPrefab;
        [SerializeField] private GameObject _fireArrowPrefab;
        [SerializeField] private GameObject _lightningArrowPrefab;
        [SerializeField] private float _arrowSpeed;
        [SerializeField] private float damage;
        [SerializeField] private float timeBetweenArrows = 0.05f;
        [SerializeField] private int bonusArrows;

        private SpriteRenderer _spriteRenderer;
        protected Animator _animator;
        
        protected virtual void Awake() {
            _spriteRenderer = GetComponent<SpriteRenderer>();
            _animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Each frame the Animator gets the facing direction, whether a swing is active, and the
        /// attack speed.
        /// </summary>
        protected override void Update() {
            base.Update();
            
            _animator.SetInteger("Direction", (int) player.facingDirection);
            _animator.SetBool("Swinging", Attacking);
            _animator.SetFloat("AttackSpeed", AttackSpeed());
        }
        
        // Attack1
        public override void Use1() {
            var offset = GetOffset();

            if (Attack(offset)) {
                var arrowType = GetArrowType();
                
                var angle = Utilities.AngleFromOffset(offset);

                // Starts at one arrow, adds one each for Combat2c and Combat4c, then adds
                // bonusArrows. With both nodes and no bonus, the volley has three arrows.
                var arrows = 1;
                if(GameSave.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat2c")) {
                    // 2 arrow upgrade baseline
                    arrows++;
                }
                    
                if(GameSave.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat4c")) {
                    arrows++;
                }

                arrows += bonusArrows;

                ShootCrossbowArrows(offset, angle, arrowType, (byte) arrows, true);
                
                // Other clients get the same offset plus the count and arrow type, so they can
                // rebuild the volley without reading this player's save.
                Player.useEvent?.Invoke(offset, ZeroFormatterSerializer.Serialize<CrossbowData>(new CrossbowData { numArrows = (byte) arrows, arrowType = arrowType }));
            }
        }
        
        
        /// <summary>
        /// If the metadata fails to deserialize, count and type stay 0. ShootCrossbowArrows still
        /// fires its first plain arrow, because that call does not depend on the count.
        /// </summary>
        public override void ReceiveUseEvent(Vector2 offset, byte[] meta) {
            byte numArrows = 0;
            byte arrowType = 0;
            if (UseItem.DeserializeMeta<CrossbowData>(meta, out var data)) {
                numArrows = data.numArrows;
                arrowType = data.arrowType;
            }

            Attack(offset, true);
            var angle = Utilities.AngleFromOffset(offset);
            ShootCrossbowArrows(offset, angle, arrowType, numArrows, false);
        }

        /// <summary>
        /// Every arrow is scheduled with DOTween delays divided by AttackSpeed, so faster attacks
        /// compress the whole volley.
        /// </summary>
        private void ShootCrossbowArrows(Vector2 offset, float angle, byte arrowType, byte numArrows, bool fromLocalPlayer) {
            // shoot the first round of arrows
            DOVirtual.DelayedCall((0.225f) / AttackSpeed(), () => {
                angle = Utilities.AngleFromOffset(offset); // get updated angle
                FireArrow(angle, arrowType, numArrows, fromLocalPlayer);
            });

            // shoot the rest of the arrows
            for (var i = 0; i < numArrows - 1; i++) {
                var index = i;
                // Extra arrow i waits 0.225 + (i+1) × timeBetweenArrows × clamp(1 − n/10), then
                // the division by speed. For n = 3 and 0.05 that gives 0.26 and 0.295 seconds; ten
                // or more arrows all leave at 0.225.
                DOVirtual.DelayedCall((0.225f + (1 + index) * (timeBetweenArrows * Mathf.Clamp(1f - (numArrows) / 10f, 0, 1f))) / AttackSpeed(), () => {
                    // Even indices go 0.5° clockwise and odd ones 0.5° counter-clockwise, so
                    // arrows two and three straddle the first.
                    FireArrow(angle - ((index % 2 == 0) ? 0.5f : -0.5f), arrowType, numArrows, fromLocalPlayer); // alternate between fanning at a 0.5 and -0.5 offset
                });
            }
        }
        
        // Attack2
        public override void UseDown2() {
            // Needs Combat8c and at least 10 mana. Mana is charged only after Attack accepts the
            // swing.
            if (GameSave.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat8c")) {
                var offset = GetOffset();

                if (Player.Instance.Mana >= 10) {
                    if (Attack(offset)) {
                        FireSlowArrow();
                        Player.Instance.UseMana(10);
                    }
                }
            }
        }

        /// <summary>
        /// Type 2 maps to the lightning prefab, 1 to fire, and any other value to the plain arrow.
        /// </summary>
        protected GameObject GetArrowPrefab(byte arrowType) {
            if (arrowType == 2) {
                return _lightningArrowPrefab;
            } else if (arrowType == 1) {
                return _fireArrowPrefab;
            } else {
                return _arrowPrefab;
            }
        }

        /// <summary>
        /// Combat7c takes precedence over Combat3c, so a save with both nodes fires lightning
        /// arrows.
        /// </summary>
        protected byte GetArrowType() {
            if (GameSave.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat7c")) {
                return 2;
            } else if (GameSave.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat3c")) {
                return 1;
            } else {
                return 0;
            }
        }
        
        public void FireArrow(float angle, byte arrowType, int numArrows, bool localPlayer = true) {
            AudioManager.Instance.PlayOneShot(Prefabs.Instance.crossbowShoot, transform.position, 0.25f);
            var arrow = GameObject.Instantiate(GetArrowPrefab(arrowType), transform.position, Quaternion.Euler(0, 0, angle));
            // Hides the nested child that ArrowSpellRoutine uses as its portal effect.
            arrow.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            // Stretches the arrow up to √2 across its flight: at 0° the scale is (1, √2, 1), and
            // at 90° it is (√2, 1, 1).
            arrow.transform.localScale = new Vector3(Mathf.Lerp(1, Constants.SQRT_TWO, Mathf.Abs(Mathf.Sin(angle * Mathf.Deg2Rad))), Mathf.Lerp(1, Constants.SQRT_TWO, Mathf.Abs(Mathf.Cos(angle * Mathf.Deg2Rad))), 1);
            
            Vector3 velocity = new Vector2(_arrowSpeed * Mathf.Cos(angle * Mathf.Deg2Rad), _arrowSpeed * Mathf.Sin(angle * Mathf.Deg2Rad));
            // Moves the spawn point half a unit along the flight direction.
            arrow.transform.position += velocity.normalized / 2;
            arrow.GetComponent<Rigidbody2D>().velocity = velocity;

            var light = arrow.GetComponentInChildren<LightFlicker>();
            if (light) {
                DOVirtual.Float(0f, 0.7f, 0.5f, value => {
                    light.baseIntensity = value;
                });
            }

            var source = arrow.GetComponent<DamageSource>();
            // Only the shooter's copy adds the weapon damage and the player's stats. Replayed
            // arrows are set up as non-local.
            if (localPlayer) {
                source._damageRange += new Vector2(damage, damage);
                source.SetStatUser(Player.Instance);
            } else {
                source.SetupForNonLocalPlayer();
            }

            // Per-arrow damage shrinks as the volley grows: 1 arrow gives 1.0, 2 give 0.75, and 3
            // give 0.6. Each arrow lives 0.67 seconds.
            source.damageMultiplier = 1.5f / (1f + numArrows * 0.5f);
            GameObject.Destroy(arrow, 0.67f);
        }

        public void FireSlowArrow() {
            StartCoroutine(ArrowSpellRoutine());
        }
        
        /// <summary>
        /// Fires ten arrows 0.065 seconds apart. Each appears 2 to 3.5 units above the weapon and
        /// up to 1.25 units to the side, takes its angle from GetOffset(topPos), and hangs inside a
        /// growing portal for 0.25 seconds before flying.
        /// </summary>
        private IEnumerator ArrowSpellRoutine(bool localPlayer = true) {
            for (var i = 0; i < 10; i++) {
                AudioManager.Instance.PlayOneShot(Prefabs.Instance.crossbowShoot, transform.position, 0.25f);
                var yOffset = Random.Range(2f, 3.5f);
                var proj = GameObject.Instantiate(GetArrowPrefab(GetArrowType()), transform.position, Quaternion.identity);
                // Shifts up to 0.01 toward negative y and z. This happens before topPos is taken,
                // so the shift carries into the final spawn point.
                var zOffset = Random.Range(-0.01f, 0f);
                proj.transform.position += new Vector3(0, zOffset, zOffset);
                var topPos = proj.transform.position + new Vector3(Random.Range(-1.25f, 1.25f), yOffset);
                var angle = Utilities.AngleFromOffset(GetOffset(topPos));
                proj.transform.localScale = Constants.SCALE;
                var graphics = proj.transform.GetChild(0);
                graphics.rotation = Quaternion.Euler(0, 0, angle);
                graphics.gameObject.SetActive(true);
                graphics.localScale = new Vector3(1f, Constants.ONE_OVER_SQRT_TWO, 1f);
                var portal = graphics.GetChild(0);
                // The collider stays off while the arrow hangs, and the 0.25-second callback turns
                // it back on.
                proj.GetComponentInChildren<Collider2D>().enabled = false;
                portal.gameObject.SetActive(true);
                portal.DOScale(Vector3.one, 0.25f); 
                portal.DOScale(Vector3.zero, 0.4f).SetDelay(0.4f).OnComplete(() => {
                    portal.gameObject.SetActive(false);
                });

                Vector3 velocity = new Vector2(_arrowSpeed * Mathf.Cos(angle * Mathf.Deg2Rad) * 1.33f, _arrowSpeed * Mathf.Sin(angle * Mathf.Deg2Rad) * 1.33f);
                proj.transform.position = topPos;
                proj.transform.position += velocity.normalized / 2;
                // Velocity is held at zero until the delayed call ramps it from 15% to full, 1.33
                // times arrow speed, over 0.55 seconds with an InQuint ease.
                proj.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                DOVirtual.DelayedCall(0.25f, () => {
                    graphics.DOScale(new Vector3(1f, Constants.ONE_OVER_SQRT_TWO, 1f), 0.15f);
                    proj.GetComponentInChildren<Collider2D>().enabled = true;
                    DOVirtual.Float(0.15f, 1f, 0.55f, value => {
                        proj.GetComponent<Rigidbody2D>().velocity = velocity * value;
                    }).SetEase(Ease.InQuint);
                    var lightFlicker = proj.GetComponentInChildren<LightFlicker>();
                    if (lightFlicker) {
                        var light = proj.GetComponentInChildren<Light>();
                        // The prefab color is captured first so the blue tint can ease back to it.
                        var originalColor = light.color;
                        // light intensity
                        DOVirtual.Float(0f, 0.7f, 0.5f, value => {
                            lightFlicker.baseIntensity = value;
                        });
                        
                        // light color
                        DOVirtual.Float(0f, 1f, 1f, value => {
                            // lerp from blue
                            light.color = Color.Lerp(Color.blue, originalColor, value);
                        }).SetEase(Ease.InQuad);
                    }
                });

                var source = proj.GetComponent<DamageSource>();
                if (localPlayer) {
                    source._damageRange += new Vector2(damage, damage);
                    source.SetStatUser(Player.Instance);
                } else {
                    source.SetupForNonLocalPlayer();
                }
                
                source.SetStatUser(Player.Instance);
                // Rain arrows use a fixed 0.375 damage multiplier and are destroyed after one
                // second.
                source.damageMultiplier = 0.375f;
                GameObject.Destroy(proj, 1f);
                yield return new WaitForSeconds(0.065f);
            }
        }
    }
}
