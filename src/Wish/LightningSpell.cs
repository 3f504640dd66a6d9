/*
 * Runs a lightning spell that strikes the enemy nearest the mouse and then jumps on to other
 * enemies nearby. A local use checks mana and the attack, then starts Cast. Cast plays the charge
 * and cast poses, spends mana and starts SegmentCast toward the nearest enemy within radius 5 of
 * the mouse. Segment lays a chain of short-lived fire pieces toward its target, broadcasts its
 * endpoints so other clients replay it through ReceiveUseEvent, and on arrival starts new segments
 * toward other enemies in range. _enemiesHit and _lightningDamageSources are shared by every
 * segment of one cast, and Cast clears them at its start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using ZeroFormatter;

namespace Wish
{
    public class LightningSpell : SpellUseItem
    {
        /// <summary>
        /// Found among the children in Awake and kept hidden except during a cast.
        /// </summary>
        SpriteRenderer _spriteRenderer;
        [SerializeField] Entity _fire;
        /// <summary>
        /// Upper bound on fire pieces per segment; if the chain has not come within reach of the
        /// target by then, the segment ends without jumping to other enemies.
        /// </summary>
        [SerializeField] int _numFire = 16;
        /// <summary>
        /// Delay between fire pieces, also the base unit of every lifetime here: with defaults,
        /// 0.05 × (16 + 5) = 1.05 s for each piece and its particles.
        /// </summary>
        [SerializeField] float _timeBetweenFire = 0.05f;
        /// <summary>
        /// The three mid-section arrays are indexed with one random index drawn from the fire
        /// array's length, so both glow arrays must be at least as long; the same holds for the
        /// three head arrays.
        /// </summary>
        [SerializeField] Sprite[] _midSectionFireSprites;
        [SerializeField] Sprite[] _midSectionTopGlowSprites;
        [SerializeField] Sprite[] _midSectionBottomGlowSprites;
        [SerializeField] Sprite[] _headFireSprites;
        [SerializeField] Sprite[] _headTopGlowSprites;
        [SerializeField] Sprite[] _headBottomGlowSprites;
        [SerializeField] ParticleSystem _fireParticles;
        /// <summary>
        /// Enemies already struck in the current cast, so a jump never returns to the same enemy.
        /// </summary>
        HashSet<Transform> _enemiesHit = new HashSet<Transform>();
        /// <summary>
        /// Damage sources of every fire piece in the current cast; each new piece is cross-linked
        /// with all of them.
        /// </summary>
        HashSet<DamageSource> _lightningDamageSources = new HashSet<DamageSource>();
        /// <summary>
        /// Anchor that LateUpdate pins the spell object to while _casting is set.
        /// </summary>
        Vector3 startPos;
        bool _casting;
        /// <summary>
        /// Used only in timings: the cast sprite stays visible for _timeBetweenFire × 18 and the
        /// pieces live for _timeBetweenFire × 21.
        /// </summary>
        const int length = 16;

        protected virtual void Awake()
        {
            _spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            _spriteRenderer.gameObject.SetActive(false);
        }

        /// <summary>
        /// Runs after the frame's movement, so while casting it overrides any other positioning and
        /// holds the object 0.02 up and 0.02 toward the camera from startPos.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (_casting)
            {
                transform.position = startPos + new Vector3(0, 0.02f, -0.02f);
            }
        }

        public override void UseDown1()
        {
            var offset = GetOffset();
            // Mana is only checked here; Cast spends it, and only after it finds a target.
            if (Player.Instance.Mana < manaCost) return;
            if (!Attack(offset, false)) return;
            StartCoroutine(Cast(player.facingDirection));
            SpellEvent(offset);
        }

        /// <summary>
        /// Events carrying LightningSpellData are single segments and are replayed without
        /// rebroadcasting, damage ownership or jumping. Events without that data only replay the
        /// cast animation, with no enemy search and no mana cost.
        /// </summary>
        public override void ReceiveUseEvent(Vector2 offset, byte[] meta)
        {
            if (DeserializeMeta(meta, out LightningSpellData data))
            {
                StartCoroutine(Segment(data.from.ToVector3(), data.to.ToVector3(), null, false));
                return;
            }

            Attack(offset, false);
            StartCoroutine(Cast(player.facingDirection, false));
        }

        /// <summary>
        /// Timeline: charge for 0.3 / AttackSpeed, then hold the cast pose for the same time, so
        /// the total at AttackSpeed 1.5 is 0.4 s. Only the local caster searches for enemies,
        /// spends mana and starts the lightning.
        /// </summary>
        IEnumerator Cast(Direction direction, bool fromLocalPlayer = true)
        {
            // Cast animation
            Casting = true;
            // Casting point 0.625 above the player graphics and 0.625 nearer the camera; the
            // lightning starts here.
            var pos = player.Graphics.position + new Vector3(0, 0.625f, -0.625f);
            var enemies = Utilities.EnemyCast(Utilities.MousePosition(), 5);
            if (fromLocalPlayer)
            {
                enemies = Utilities.EnemyCast(Utilities.MousePosition(), 5);
                // Each enemy's position is shifted by half a unit on x and y before the distance
                // is measured, so enemies[0] is the nearest by that point.
                enemies = enemies.OrderBy(x => Vector2.Distance(pos, x.transform.position + new Vector3(0.5f, 0.5f))).ToList();
                // No enemy within radius 5 of the mouse: end the animation and clear Casting
                // without spending mana.
                if (enemies.Count <= 0)
                {
                    FinishAttackAnimation();
                    Casting = false;
                    yield break;
                }
                Player.Instance.UseMana(manaCost);
            }

            _swingAnimation = SwingAnimation.SpellCharge;
            yield return new WaitForSeconds(0.3f / AttackSpeed());
            _swingAnimation = SwingAnimation.SpellCast;
            _spriteRenderer.gameObject.SetActive(true);
            // A separate timer hides the sprite after _timeBetweenFire × 18 (0.9 s with defaults),
            // independent of the hide at the end of this coroutine.
            DOVirtual.DelayedCall(_timeBetweenFire * (length + 2), () => _spriteRenderer.gameObject.SetActive(false));
            // Cleared before any segment starts, so every new cast can strike the same enemies
            // again.
            _enemiesHit.Clear();
            _lightningDamageSources.Clear();
            transform.rotation = Utilities.RotationFromDirection(direction);
            _spriteRenderer.transform.localScale = Utilities.ScaleFromDirection(direction);
            _casting = true;
            startPos = pos;

            if (fromLocalPlayer)
            {
                // This local shadows the component's transform and holds the nearest enemy.
                var transform = enemies[0].transform;
                // The segment starts from the unshifted casting point; only the anchor used for
                // pinning is moved afterward.
                StartCoroutine(SegmentCast(pos, transform));
                // Moves the anchor 5/24 toward the facing direction. Vertical moves are scaled by
                // √2 (about 0.295 against 0.208), the same vertical stretch that Segment applies
                // to its steps.
                switch (direction)
                {
                    case Direction.North:
                        pos += Vector3.up * Mathf.Sqrt(2) * 5f / 24f;
                        break;
                    case Direction.South:
                        pos += Vector3.down * Mathf.Sqrt(2) * 5f / 24f;
                        break;
                    case Direction.East:
                        pos += Vector3.right * 5f / 24f;
                        break;
                    case Direction.West:
                        pos += Vector3.left * 5f / 24f;
                        break;
                }
                startPos = pos;
            }

            // Second half of the timeline; the segments started above keep running after the flags
            // are cleared.
            yield return new WaitForSeconds(0.3f / AttackSpeed());
            _spriteRenderer.gameObject.SetActive(false);
            _casting = false;
            Casting = false;
        }
        
        /// <summary>
        /// When local, broadcasts its endpoints before drawing, so remote clients draw the same
        /// segment. Each step moves one piece toward `to`, turns the previous head into a
        /// flickering mid-section and spawns a new head. The segment stops once the head is within
        /// 1.01 of the target on x and y, or after _numFire pieces.
        /// </summary>
        IEnumerator Segment(Vector3 from, Vector3 to, Transform target = null, bool fromLocalPlayer = true)
        {
            if (fromLocalPlayer)
                SpellEvent(GetOffset(), ZeroFormatter.ZeroFormatterSerializer.Serialize(new LightningSpellData
                    {from = new SerializedVector3(from.x, from.y, from.z), to = new SerializedVector3(to.x, to.y, to.z)}));

            // One WaitForSeconds instance is reused for every step; the first piece appears only
            // after one interval.
            var waitTime = new WaitForSeconds(_timeBetweenFire);
            Entity prevEntity = null;
            yield return waitTime;
            for (int i = 0; i < _numFire; i++)
            {
                // The direction is recomputed at each step from the current head to `to`, in
                // degrees. The step is about 1.002 units (24.05 / 24) on x, and its y part is
                // stretched by √2.
                var angle = Utilities.Angle(to, from);
                from += new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad) * Mathf.Sqrt(2)) * 24.05f / 24;
                // The previous head becomes a mid-section with a random frame and no light.
                if (prevEntity != null)
                {
                    Entity prevFireEntity = prevEntity;
                    SpriteRenderer prevGlow = prevFireEntity.transform.Find("Glow").GetComponent<SpriteRenderer>();
                    SpriteRenderer prevBottomGlow = prevFireEntity.transform.Find("BottomGlow").GetComponent<SpriteRenderer>();

                    int midSectionFireSpriteIndex = UnityEngine.Random.Range(0, _midSectionFireSprites.Length);
                    prevFireEntity.SpriteRenderer.sprite = _midSectionFireSprites[midSectionFireSpriteIndex];
                    prevGlow.sprite = _midSectionTopGlowSprites[midSectionFireSpriteIndex];
                    prevBottomGlow.sprite = _midSectionBottomGlowSprites[midSectionFireSpriteIndex];
                    prevFireEntity.GetComponentInChildren<Light>().enabled = false;

                    // Re-randomises the mid-section frame every 4 intervals (0.2 s with defaults)
                    // for up to 32 loops. Because the piece is destroyed after 1.05 s, the null
                    // check kills the sequence once the piece is gone.
                    var mySequence = DOTween.Sequence();
                    mySequence.Append(DOVirtual.DelayedCall(_timeBetweenFire * 4, () =>
                    {
                        int randomFrame = UnityEngine.Random.Range(0, _midSectionFireSprites.Length);
                        if (prevFireEntity == null || prevFireEntity.SpriteRenderer == null)
                        {
                            mySequence.Kill();
                            return;
                        }
                        
                        prevFireEntity.SpriteRenderer.sprite = _midSectionFireSprites[randomFrame];
                        prevGlow.sprite = _midSectionTopGlowSprites[randomFrame];
                        prevBottomGlow.sprite = _midSectionBottomGlowSprites[randomFrame];
                    }));
                    mySequence.SetLoops(32);
                    
                    prevEntity.GetComponentInChildren<Light>().enabled = false;
                }

                var fireEntity = Instantiate(_fire, from, Quaternion.identity);
                var dSource = fireEntity.GetComponent<DamageSource>();
                // Pieces replayed from another client's event are set up for a non-local player.
                if (!fromLocalPlayer) dSource.SetupForNonLocalPlayer();
                // The new source is added before the loop, so it is also linked to itself; after n
                // pieces each source is linked to all n.
                _lightningDamageSources.Add(dSource);
                foreach (DamageSource source in _lightningDamageSources)
                {
                    source.connectedDamageSources.Add(dSource);
                    dSource.connectedDamageSources.Add(source);
                }
                // The particles live exactly as long as the fire piece.
                var particleSystem = ParticleManager.Instance.InstantiateParticle(_fireParticles, from, _timeBetweenFire * (length + 5)).transform;
                SpriteRenderer glow = fireEntity.transform.Find("Glow").GetComponent<SpriteRenderer>();
                SpriteRenderer bottomGlow = fireEntity.transform.Find("BottomGlow").GetComponent<SpriteRenderer>();

                // The sprite and both glows are rotated to the travel angle. The particles are
                // then placed at the glow's position and rotation.
                fireEntity.Graphics.transform.rotation = Quaternion.Euler(0, 0, angle);
                glow.transform.rotation = Quaternion.Euler(0, 0, angle);
                bottomGlow.transform.rotation = Quaternion.Euler(0, 0, angle);
                fireEntity.transform.localScale = Constants.SCALE;
                particleSystem.SetPositionAndRotation(glow.transform.position, glow.transform.rotation);
                // One random index picks matching head, top-glow and bottom-glow frames.
                int headSpriteIndex = UnityEngine.Random.Range(0, _headFireSprites.Length);
                fireEntity.SpriteRenderer.sprite = _headFireSprites[headSpriteIndex];
                glow.sprite = _headTopGlowSprites[headSpriteIndex];
                bottomGlow.sprite = _headBottomGlowSprites[headSpriteIndex];

                Destroy(fireEntity.gameObject, _timeBetweenFire * (length + 5));
                prevEntity = fireEntity;
                // Only x and y are compared; z is ignored. For example, a head at (3, 4) and a
                // target at (3.5, 4.8) are 0.94 apart, so the segment ends.
                if (((new Vector2(from.x, from.y)) - (new Vector2(to.x, to.y))).magnitude < 1.01f)
                {
                    // Only the local caster jumps on, and only when the segment had a target. This
                    // excludes replayed segments.
                    if (fromLocalPlayer && target != null)
                    {
                        // Searches a radius of 8 around the head that reached the target.
                        var enemies = Utilities.EnemyCast(from, 8);
                        foreach (EnemyAI enemy in enemies)
                        {
                            if (enemy.transform == target || _enemiesHit.Contains(enemy.transform)) continue;
                            // Each new segment starts 0.125 from the head, along the direction
                            // from the target's position toward the head.
                            var newDir = from - to;
                            // The enemy is marked before its segment starts, so the jumps started
                            // in this same loop skip it too.
                            _enemiesHit.Add(enemy.transform);
                            StartCoroutine(SegmentCast(from + newDir.normalized * 0.125f, enemy.transform));
                        }
                    }

                    i = _numFire;
                    break;
                }
                yield return waitTime;
            }
        }

        /// <summary>
        /// Marks the target as hit, then runs Segment toward the target's position read once at
        /// this moment. A target that moves afterward is not followed.
        /// </summary>
        IEnumerator SegmentCast(Vector3 from, Transform target, bool fromLocalPlayer = true)
        {
            _enemiesHit.Add(target);
            yield return Segment(from, target.position, target, fromLocalPlayer);
        }
        
        /// <summary>
        /// Network payload of one segment. The index numbers fix the byte layout, so other clients
        /// must use the same indices: index 0 is `to` and index 1 is `from`.
        /// </summary>
        [ZeroFormattable]
        public class LightningSpellData
        {
            [Index(0)] public virtual SerializedVector3 to { get; set; }
            [Index(1)] public virtual SerializedVector3 from { get; set; }
        }
    }
}
