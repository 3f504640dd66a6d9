/*
 * Shoots a line of fire in the player's facing direction. A local use checks mana and attacks;
 * only on a hit does it spend mana, start the cast coroutine and raise the spell event. A use
 * received through ReceiveUseEvent only attacks and starts the coroutine. The coroutine charges,
 * then spawns _numFire fire entities one step apart, one per _timeBetweenFire. Each time a new
 * head appears, the previous head becomes a flickering mid section that later decays through three
 * sprite sets. While _casting is true, LateUpdate pins this object near startPos.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Wish
{
    public class FireSpell : SpellUseItem
    {
        /// <summary>
        /// With the defaults, 16 fires at 0.05 s apart take 0.8 s to lay down, and each fire lives
        /// 55 × 0.05 = 2.75 s.
        /// </summary>
        [SerializeField] private int _numFire = 16;
        [SerializeField] private float _timeBetweenFire = 0.05f;
        [SerializeField] private Entity _fire;
        [SerializeField] private Sprite[] _midSectionFireSprites;
        [SerializeField] private Sprite[] _midSectionFireDecay1Sprites;
        [SerializeField] private Sprite[] _midSectionFireDecay2Sprites;
        [SerializeField] private Sprite[] _midSectionFireDecay3Sprites;
        [SerializeField] private Sprite[] _headFireSprites;
        [SerializeField] private ParticleSystem _fireParticles;
        private SpriteRenderer _spriteRenderer;
        private Vector3 startPos;
        private bool _casting;

        protected virtual void Awake()
        {
            // The child sprite stays hidden until a cast shows it; this expects at least one child
            // SpriteRenderer.
            _spriteRenderer = this.GetComponentInChildren<SpriteRenderer>();
            _spriteRenderer.gameObject.SetActive(false);
        }

        protected virtual void LateUpdate()
        {
            if (_casting)
            {
                // LateUpdate runs after the frame's other updates, so this holds the object at the
                // cast start, shifted 0.02 up and 0.02 along negative z.
                transform.position = startPos + new Vector3(0, 0.02f, -0.02f);
            }
        }

        public override void UseDown1()
        {
            Vector2 offset = GetOffset();
            // Mana is spent only when Attack reports a hit, so a miss costs nothing and shows no
            // fire.
            if (Player.Instance.Mana >= manaCost)
            {
                bool didHitSomething = Attack(offset);
                if (didHitSomething)
                {
                    StartCoroutine(Cast(player.facingDirection));
                    Player.Instance.UseMana(manaCost);
                    SpellEvent(offset);
                }
            }
        }

        public override void ReceiveUseEvent(Vector2 offset, byte[] meta)
        {
            // This path makes no mana check, spends no mana and raises no spell event; the fire
            // follows player.facingDirection, not the offset.
            Attack(offset);
            StartCoroutine(Cast(player.facingDirection));
        }

        private IEnumerator Cast(Direction direction)
        {
            Casting = true;

            _swingAnimation = SwingAnimation.SpellCharge;
            // The charge time shrinks as attack speed grows: at AttackSpeed 2 it is 0.3 / 2 = 0.15
            // s.
            yield return new WaitForSeconds(0.3f / AttackSpeed());
            _swingAnimation = SwingAnimation.SpellCast;

            Vector3 pos = player.transform.position + new Vector3(0, 0.625f, -0.625f);
            switch (direction)
            {
                case Direction.North:
                    // Vertical steps are scaled by SQRT_TWO, the same as the per-fire steps below.
                    // For north the lead-in is 5/24 × 1.414 ≈ 0.295 units, against 5/24 ≈ 0.208
                    // for east or west.
                    pos += Vector3.up * Constants.SQRT_TWO * 5f / 24f;
                    break;
                case Direction.South:
                    pos += Vector3.down * Constants.SQRT_TWO * 5f / 24f;
                    break;
                case Direction.East:
                    pos += Vector3.right * 5f / 24f;
                    break;
                case Direction.West:
                    pos += Vector3.left * 5f / 24f;
                    break;
            }

            startPos = pos;

            WaitForSeconds waitTime = new WaitForSeconds(_timeBetweenFire);
            Entity prevEntity = null;


            _spriteRenderer.gameObject.SetActive(true);
            // This hide is scheduled independently of the loop, at 52 intervals (2.6 s by
            // default); the end of the loop also hides the sprite.
            DOVirtual.DelayedCall(_timeBetweenFire * 52, () => { _spriteRenderer.gameObject.SetActive(false); });
            transform.rotation = Utilities.RotationFromDirection(direction);
            _spriteRenderer.transform.localScale = Utilities.ScaleFromDirection(direction);
            _casting = true;

            for (int i = 0; i < _numFire; i++)
            {
                switch (direction)
                {
                    case Direction.North:
                        // A north or south step moves SQRT_TWO units, while an east or west step
                        // moves one unit.
                        pos += Vector3.up * Constants.SQRT_TWO;
                        break;
                    case Direction.South:
                        pos += Vector3.down * Constants.SQRT_TWO;
                        break;
                    case Direction.East:
                        pos += Vector3.right;
                        break;
                    case Direction.West:
                        pos += Vector3.left;
                        break;
                }


                // turn the last entity into a mid section that flickers and then decays
                if (prevEntity != null)
                {
                    // A per-iteration copy lets each closure below keep this entity, because
                    // prevEntity is reassigned on every pass.
                    Entity prevFireEntity = prevEntity;
                    prevFireEntity.SpriteRenderer.sprite = _midSectionFireSprites[Random.Range(0,_midSectionFireSprites.Length)];
                    Sequence mySequence = DOTween.Sequence();
                    mySequence.Append(DOVirtual.DelayedCall(_timeBetweenFire * 2, () =>
                    {
                        prevFireEntity.SpriteRenderer.sprite = _midSectionFireSprites[Random.Range(0, _midSectionFireSprites.Length)];
                    }));
                    // Loops forever, picking a random mid sprite every two intervals until the
                    // kill at 50 intervals.
                    mySequence.SetLoops(-1);
                    // Counted from when the entity became a mid section, decay runs at 50, 51 and
                    // 52 intervals. Since the entity spawned one interval earlier, the last stage
                    // lands at 53, before its destroy at 55.
                    DOVirtual.DelayedCall(_timeBetweenFire * 50, () =>
                    {
                        mySequence.Kill(false);
                        prevFireEntity.SpriteRenderer.sprite = _midSectionFireDecay1Sprites[Random.Range(0, _midSectionFireDecay1Sprites.Length)];
                    });
                    DOVirtual.DelayedCall(_timeBetweenFire * 51, () =>
                    {
                        prevFireEntity.SpriteRenderer.sprite = _midSectionFireDecay2Sprites[Random.Range(0, _midSectionFireDecay2Sprites.Length)];
                    });
                    DOVirtual.DelayedCall(_timeBetweenFire * 52, () =>
                    {
                        prevFireEntity.SpriteRenderer.sprite = _midSectionFireDecay3Sprites[Random.Range(0, _midSectionFireDecay3Sprites.Length)];
                    });
                    // Only the current head keeps its light; the final fire never becomes a mid
                    // section, so it keeps its head sprite and light until destroyed.
                    prevEntity.GetComponentInChildren<Light>().enabled = false;
                }

                Entity fireEntity = Instantiate(_fire, pos, Quaternion.identity);
                // The particles live 55 intervals, the same as the fire entity destroyed below.
                var fireParticle =  ParticleManager.Instance.InstantiateParticle(_fireParticles, pos, _timeBetweenFire * 55f);
                Transform fireParticleTransform = fireParticle.transform;
                fireEntity.transform.rotation = Utilities.RotationFromDirection(direction);
                fireEntity.transform.localScale = Vector3.one;
                fireEntity.Graphics.localScale = Utilities.ScaleFromDirection(direction);

                // point the particle system accordingly and flatten it according to direction
                fireParticleTransform.rotation = Utilities.RotationFromDirection(direction);
                fireParticleTransform.localScale = new Vector3(1, Constants.SQRT_TWO, 1);
                fireEntity.SpriteRenderer.sprite = _headFireSprites[Random.Range(0, _headFireSprites.Length)];
                // At the default spacing this is 2.75 s after this fire spawned.
                Destroy(fireEntity.gameObject, _timeBetweenFire * 55);
                prevEntity = fireEntity;
               
                yield return waitTime;
            }

            // Clearing both flags stops LateUpdate from pinning the object and lets Using report
            // false.
            _spriteRenderer.gameObject.SetActive(false);
            _casting = false;
            Casting = false;
        }
    }
}
