/*
 * Base for placed world objects that occupy grid cells. Setting Position registers the object with
 * GameManager's sub-tile grid and nudges its graphics depth. Pre-placed scene objects derive their
 * Position from the transform once GameManager exists. Trigger callbacks count players and non-NPC
 * enemies standing behind the object and fade every cached renderer's _Color alpha while any
 * remain; SetRed and CancelRed tint the same renderers. Saved state travels as a meta byte array,
 * which subclasses handle by overriding SetMeta, SaveMeta, SendNewMeta and ReceiveNewMeta and
 * decoding it with DeserializeMeta.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.U2D;
using Random = UnityEngine.Random;

namespace Wish
{
    public class Decoration : Entity
    {
        [Header("Decoration Settings")] 
        public  Vector2Int         size          = Vector2Int.one;
        public  Vector2Int         placementSize = Vector2Int.one;
        public  Vector2Int         offset        = Vector2Int.zero;
        public  bool               pickaxeable            = true;
        public  bool               canBeDestroyedFromDecoration = true;
        /// <summary>
        /// Writes should go through Position, which also registers the grid cells and adjusts the
        /// graphics depth.
        /// </summary>
        private Vector3Int         _position     = Vector3Int.zero;

        public          bool            placeableOnTables;
        public          bool            placeableOnWalls;
        public          bool            placeableAsRug;
        public          bool            fadeWhenBehind;
        public          bool            placed;
        [ShowIf("placed")]
        public Placeable placeable;
        public          bool            axeable;
        public          bool            localOnly;
        [HideInInspector]
        public          int             id { get; set; } = -1;
        [HideInInspector]
        public  int                     sceneID { get; set; }
        protected bool                  prePlaced;
        protected Player                player;
        protected Renderer[]            renderers;
        /// <summary>
        /// Number of qualifying colliders currently behind the object; it is a byte, so it wraps
        /// past 255.
        /// </summary>
        protected byte                  fadeCount = 0;
        /// <summary>
        /// Colliders already counted, so repeated OnTriggerStay2D calls add each one only once.
        /// </summary>
        protected HashSet<Collider2D>   fadeObjects = new HashSet<Collider2D>();

        [OnValueChanged(nameof(SetTransformPosition))]
        public Vector3Int Position
        {
            get => _position;
            set
            {
                // Grid registration is skipped for pre-placed objects and for zero or negative
                // sizes.
                _position = value;
                if (!prePlaced && size.x > 0 && size.y > 0)
                {
                    GameManager.Instance?.SetObjectSubTile(_position, size, this);
                }
                if (graphics)
                {
                    // A tiny depth shift taken from the world position; division binds before %,
                    // so this is x + ((y / 2) mod 13). Example: x = 3 and y = 2 give -0.00001 * (3
                    // + 1) = -0.00004.
                    float newOffset = -0.000010f * (transform.position.x + transform.position.y / 2 % 13);
                    if (placeableAsRug)
                    {
                        // Rugs get an absolute local position 0.0045 lower in y and z, so setting
                        // Position again does not stack.
                        graphics.localPosition = new Vector3(0, -0.0045f + newOffset, -0.0045f + newOffset);
                    }
                    else
                    {
                        // Other graphics are shifted relative to where they already are, so each
                        // set adds another offset on top of earlier ones.
                        graphics.position += new Vector3(0, newOffset, newOffset);
                    }
                }
            }
        }

        /// <summary>
        /// Counts as placed when flagged, or when the object carries a non-zero scene ID.
        /// </summary>
        public bool Placed => placed || sceneID != 0;

        [HideInInspector]
        public byte[] meta
        {
            get;
            set;
        }
        
        public virtual bool Pickaxeable => pickaxeable;

        public Vector3 Center
        {
            // Adds half the width in x and a quarter of the height in y, at six cells per unit.
            // Example: size (2, 2) adds 1/6 in x and 1/12 in y.
            get => new Vector3(transform.position.x + (size.x / 6f / 2), transform.position.y + (size.y / 6f / 4), transform.position.z);
        }
        public virtual bool Breakable => true;

        /// <summary>
        /// The point is size.x cells to the right and 0.005 lower in y and z, then about 0.707 up
        /// in y and 0.707 back in z along the 45-degree tilt.
        /// </summary>
        public virtual InteractionInfo InteractionPoint => new InteractionInfo
        {
            transform = transform,
            interactionPoint = transform.position + new Vector3(size.x / 6f, -0.005f, -0.005f) + new Vector3(0f, Mathf.Cos(45 * Mathf.Deg2Rad), -Mathf.Sin(45f * Mathf.Deg2Rad)),
            interactionText = new List<string>
            {
                "Open"
            }
        };

        protected override void Awake()
        {
            base.Awake();

            // Children of an object named exactly Pre-Placed count as scene-authored, and their
            // Position setter skips grid registration.
            prePlaced = transform.parent && transform.parent.name.Equals("Pre-Placed");
            // Renderers are cached once here, so renderers added later are neither faded nor
            // tinted.
            renderers = GetComponentsInChildren<Renderer>();
        }

        protected virtual void OnEnable()
        {
            // Only pre-placed objects compute their own Position; all others depend on Position
            // being set for them.
            if (prePlaced)
            {
                if (GameManager.Instance)
                {
                    player = Player.Instance;
                    if (Position == Vector3Int.zero)
                    {
                        UpdatePosition();
                    }
                }
                else
                {
	                // GameManager does not exist yet, so the same steps run when its initialized
	                // event fires.
	                GameManager.onGameManagerInitialized += () =>
	                {
		                player = Player.Instance;
		                if (Position == Vector3Int.zero)
		                {
			                UpdatePosition();
		                }
	                };
                }
            }
        }

        private IEnumerator DelayUpdatePosition()
        {
            yield return null;
            if (!isActiveAndEnabled)
            {
                yield break;
            }
            player = Player.Instance;
            if (Position == Vector3Int.zero)
            {
            }
        }


        /// <summary>
        /// Position is filled only while it is still zero, so an already registered object is not
        /// moved.
        /// </summary>
        public void UpdatePosition()
        {
            player = Player.Instance;
            if (Position == Vector3Int.zero)
            {
                // World to grid: x is multiplied by 6, and (y - z) is multiplied by 6 and divided
                // by sqrt 2, with 0.003 absorbing rounding; z is kept. Example: (1.0, 0.5, -0.2)
                // gives x = (int)6.003 = 6 and y = (int)(0.703 * 4.243) = 2.
                Position = new Vector3Int((int)(transform.position.x * 6f + 0.003f), (int)((transform.position.y - transform.position.z + 0.003f) * 6f / Mathf.Sqrt(2)), Position.z);
            }
        }

        /// <summary>
        /// Unlike UpdatePosition, this always recomputes Position from the transform using the same
        /// conversion.
        /// </summary>
        public void GetPosition()
        {
            Position = new Vector3Int((int)(transform.position.x * 6f + 0.003f), (int)((transform.position.y - transform.position.z + 0.003f) * 6f / Mathf.Sqrt(2)), Position.z);
        }

        protected void SetTransformPosition()
        {

        }

        [Button]
        protected void SetColliderSize(int x, int y)
        {
            BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();
            if (!boxCollider2D)
            {
                return;
            }

            // The width is x cells and the height is y cells stretched by sqrt 2; an offset of
            // half the size puts the box's corner on the pivot. Example: (2, 1) gives size (0.333,
            // 0.236) and offset (0.167, 0.118).
            boxCollider2D.size = new Vector2(x / 6f, y / 6f * Mathf.Sqrt(2));
            boxCollider2D.offset = boxCollider2D.size / 2f;
            boxCollider2D.isTrigger = false;
        }

        protected virtual void OnDisable()
        {
	        if (!GameManager.ApplicationQuitting && !GameManager.SceneTransitioning && GameManager.Instance)
	        {

	        }
        }

        protected virtual void OnTriggerStay2D(Collider2D collider)
        {
            // Already counted colliders return early, so the fade starts only on a collider's
            // first arrival.
            if (fadeObjects.Contains(collider))
            {
                return;
            }

            // Only colliders at least one unit above the object's origin count as being behind it.
            if (collider.transform.position.y - transform.position.y < 1)
            {
                return;
            }

            EnemyAI enemyAI = collider.GetComponent<EnemyAI>();

            if (fadeWhenBehind && (collider.GetComponent<Player>() || (enemyAI && !(enemyAI is NPCAI))))
            {
                fadeObjects.Add(collider);
                fadeCount++;
                // Only the first counted collider starts the fade to 40% alpha over 0.33 seconds;
                // later ones just raise the count.
                if (fadeCount == 1)
                {
                    foreach (Renderer rend in renderers)
                    {
                        if (rend.material.HasProperty("_Color"))
                        {
                            Color treeColor = rend.material.GetColor("_Color");
                            // The getter returns the color read here, so the tween starts from
                            // that snapshot.
                            DOTween.ToAlpha(() => treeColor, x => rend.material.SetColor("_Color", x), 0.4f, 0.33f).SetEase(Ease.Linear);
                        }
                    }
                }
            }
        }

        protected virtual void OnTriggerExit2D(Collider2D collider)
        {
            // Uncounted colliders are ignored, which keeps removals paired with the additions made
            // in OnTriggerStay2D.
            if (!fadeObjects.Contains(collider))
            {
                return;
            }

            EnemyAI enemyAI = collider.GetComponent<EnemyAI>();
            if (fadeWhenBehind && (collider.GetComponent<Player>() || (enemyAI && !(enemyAI is NPCAI))))
            {
                fadeObjects.Remove(collider);
                fadeCount--;
                // Alpha returns to full only when the last counted collider has left.
                if (fadeCount <= 0)
                {
                    foreach (Renderer rend in renderers)
                    {
                        if (rend.material.HasProperty("_Color"))
                        {
                            Color treeColor = rend.material.GetColor("_Color");
                            DOTween.ToAlpha(() => treeColor, x => rend.material.SetColor("_Color", x), 1, 0.33f).SetEase(Ease.Linear);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Holds the tween from the latest SetRed, which is killed before a new tint or by
        /// CancelRed.
        /// </summary>
        private           Tween redTween;
        /// <summary>
        /// Limits SetRed to one run per frame; UnSetRedRoutine clears it.
        /// </summary>
        private           bool  setRedThisFrame;
        public void SetRed()
        {
            // Returns before Awake has cached the renderers, and on repeat calls within the same
            // frame.
            if (renderers == null || setRedThisFrame)
            {
                return;
            }

            redTween?.Kill();

            foreach (Renderer rend in renderers)
            {
                if (!rend)
                {
                    continue;
                }
                if (rend.material.HasProperty("_Color"))
                {
                    // Each renderer jumps to 40% red, then a tween fades it from 45% red back to
                    // white over 0.2 seconds.
                    rend.material.SetColor("_Color", Color.Lerp(Color.white, Color.red, 0.4f));
                    redTween = DOVirtual.Float(0.45f, 0, 0.2f, x =>
                    {
                        if (rend)
                        {
                            rend.material.SetColor("_Color", Color.Lerp(Color.white, Color.red, x));
                        }
                    }).SetEase(Ease.Linear);
                }
            }

            setRedThisFrame = true;
            // The flag is reset by a coroutine only when the object can run one; otherwise it
            // stays set and later calls return at the guard.
            if (!GameManager.SceneTransitioning && 
                this && 
                !Equals(null) && 
                gameObject && 
                isActiveAndEnabled)
            {
                StartCoroutine(UnSetRedRoutine());
            }
        }

        private IEnumerator UnSetRedRoutine()
        {
            yield return null;
            setRedThisFrame = false;
        }

        /// <summary>
        /// Stops the tint tween and forces every renderer's _Color to opaque white, which also
        /// resets any alpha from the behind-fade.
        /// </summary>
        public void CancelRed()
        {
            if (renderers == null)
            {
                return;
            }

            redTween?.Kill();

            foreach (Renderer rend in renderers)
            {
                if (rend.material.HasProperty("_Color"))
                {
                    rend.material.SetColor("_Color", Color.white);
                }
            }
        }

        public virtual void SetMeta(DecorationPositionData decorationData)
        {
            // The base class only stores the raw bytes; subclasses decode them.
            meta = decorationData.meta;
        }

        public virtual void SendNewMeta(byte[] newMeta)
        {
        
        }

        public virtual void ReceiveNewMeta(byte[] newMeta)
        {

        }

        public virtual void UpdateMetaOvernight(ref DecorationPositionData decorationData)
        {

        }

        [ContextMenu("Set Size")]
        protected virtual void SetSize()
        {
            // The MeshGenerator extents are divided by 24 and multiplied by 6, which is a quarter
            // of MaxX and MaxY, truncated. Example: MaxX 48 gives size.x 12. A debug box is then
            // drawn over the new footprint.
            size = new Vector2Int((int)(GetComponentInChildren<MeshGenerator>().MaxX / 24f * 6f), (int)(GetComponentInChildren<MeshGenerator>().MaxY / 24f * 6f));
            Utilities.DrawBox(transform.position + (Vector3)((Vector2)size / 6 / 2),(Vector2)size / 6);
        }

        /// <summary>
        /// Takes half the footprint in x, and half its depth split equally between y and -z by
        /// dividing by sqrt 2.
        /// </summary>
        public Vector3 HitPosition => transform.position + new Vector3(size.x / 6f / 2, size.y / 6f / 2 / Mathf.Sqrt(2f), -size.y / 6f / 2 / Mathf.Sqrt(2f));

        public virtual void SaveMeta()
        {

        }
        protected static float TimeFromDate(DateTime date)
        {
            // Minutes counted from a base where a year is 28 days, with the month left out.
            // Example: year 1, day 2, 03:04:30 gives 4 + 180 + 2880 + 0.5 + 40320 = 43384.5.
            return date.Minute + date.Hour * 60 + date.Day * 24 * 60 + date.Second / 60f + date.Year * 28 * 24 * 60;
        }

        /// <summary>
        /// True only when non-empty bytes deserialize to a non-null value. Otherwise data is new
        /// T() and the result is false. Exceptions are logged, not rethrown.
        /// </summary>
        /// <summary>
        /// The layer a decoration stands on, kept in the z of its position; saved decorations are
        /// placed back layer by layer.
        /// </summary>
        public enum DecorationLayer : sbyte
        {
            Background = -1,
            Middleground = 0,
            Foreground = 1
        }

        public static bool DeserializeMeta<T>(byte[] meta, out T data) where T : new()
        {
            if (meta != null && meta.Length != 0)
            {
                try
                {
                    data = ZeroFormatter.ZeroFormatterSerializer.Deserialize<T>(meta);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    data = new T();
                    return false;
                }
                return data != null;
            }
            data = new T();
            return false;
        }

    }
}
