/*
 * Base for tools that act on a grid position after a swing. Every LateUpdate turns the mouse into
 * a sub-tile position (6 per world unit), clamped to 1.5 world units around the player's drawn
 * position. Use1 starts the Weapon attack, and on success it schedules Action with the position
 * captured at that moment, delayed by ActionDelay scaled by attack speed. Subclasses override
 * LateUpdate and Action and use the two SetSelection helpers to place the highlight sprite. The
 * highlight is destroyed with the tool unless the game is quitting or changing scenes.
 */
using UnityEngine;
using DG.Tweening;

namespace Wish
{
    /// <summary>
    /// High execution order, so the mouse position is computed after scripts with a lower order
    /// have run that frame.
    /// </summary>
    [DefaultExecutionOrder(8000)]
    public class Tool : Weapon
    {
        [Header("Tool Settings")] [SerializeField]
        protected float _actionDelay;

        [SerializeField] protected GameObject _selection;
        [SerializeField] protected AudioClip _actionSwingSound;

        /// <summary>
        /// Mouse position in sub-tile units, still fractional, so subclasses can measure distances
        /// to decoration centres.
        /// </summary>
        protected Vector2 mousePosFloat;
        /// <summary>
        /// Truncated sub-tile cell of mousePosFloat; Use1 copies it when the swing starts.
        /// </summary>
        protected Vector2Int pos;

        protected Animator _animator;

        /// <summary>
        /// Virtual so subclasses can derive the delay from something other than the serialized
        /// field.
        /// </summary>
        protected virtual float ActionDelay
        {
            get => _actionDelay;
        }

        protected virtual void Awake()
        {
            _animator = GetComponent<Animator>();
            _animator.SetBool("Swinging", false);
            if (_selection)
            {
                _selection.SetActive(false);
                _selection.transform.eulerAngles = new Vector3(0, 0, 0);
                // Setting the y scale to √2 divided by the parent's y scale cancels the parent's
                // vertical squash, so the sprite keeps the intended height in the skewed view.
                _selection.transform.localScale = new Vector3(1, Constants.SQRT_TWO / transform.parent.localScale.y, 1);
            }
        }

        public override void Use1()
        {
            var offset = GetOffset();
            // Weapon.Attack decides whether a swing may start; if it refuses, no event fires and
            // no Action is queued.
            var attack = Attack(offset, false);
            if (attack)
            {
                Player.useEvent?.Invoke(offset, null);
                // Copied into a local so the delayed call uses the cell under the cursor at click
                // time, not where the mouse has moved since.
                Vector2Int mousePos = pos;
                // The delay shrinks as attack speed rises: for example, 0.3 s at speed 1.5 fires
                // after 0.2 s.
                DOVirtual.DelayedCall(ActionDelay / AttackSpeed(), () => Action(mousePos));
            }
        }

        protected virtual void Action(Vector2Int position)
        {
            if (_actionSwingSound)
                AudioManager.Instance.PlayOneShot(_actionSwingSound, transform.position);
        }

        protected virtual void LateUpdate()
        {
            // The mouse is scaled into sub-tiles, then each axis is clamped to the player's
            // position ±1.5 world units, also in sub-tiles.
            mousePosFloat = Utilities.MousePositionFloat() * 6;
            mousePosFloat.x = Mathf.Clamp(mousePosFloat.x, (player.ExactGraphicsPosition.x - 1.5f) * 6,
                (player.ExactGraphicsPosition.x + 1.5f) * 6);
            mousePosFloat.y = Mathf.Clamp(mousePosFloat.y, (player.ExactGraphicsPosition.y - 1.5f) * 6,
                (player.ExactGraphicsPosition.y + 1.5f) * 6);
            pos = new Vector2Int((int) mousePosFloat.x, (int) mousePosFloat.y);
        }

        protected void SetSelectionOnDecoration(Decoration decoration)
        {
            // Returns quietly when either the decoration or the selection object is missing,
            // leaving the highlight as it was.
            if (!decoration || !_selection)
            {
                return;
            }

            _selection.SetActive(true);
            _selection.transform.eulerAngles = new Vector3(0, 0, 0);
            _selection.transform.localScale = new Vector3(1, Constants.SQRT_TWO / transform.localScale.y, 1);
            // Centres the highlight on the decoration by adding half its size converted to world
            // units. The y half is stretched by √2 to match the vertical scale of the view.
            _selection.gameObject.transform.position =
                new Vector3(
                    decoration.transform.position.x + 0.5f * decoration.size.x / 6,
                    decoration.transform.position.y + 0.5f * decoration.size.y / 6 * Constants.SQRT_TWO,
                    decoration.transform.position.z);
            _selection.gameObject.transform.position += new Vector3(0, -0.25f, -0.25f);
            // Pads the footprint by a quarter unit: a 12×12 sub-tile decoration gets a 2.25 × 2.25
            // outline.
            _selection.GetComponent<SpriteRenderer>().size = (decoration.size.ToVector2() / 6 + Vector2.one * 0.25f);
        }

        protected void SetSelectionOnTile(Vector2Int position)
        {
            _selection.SetActive(true);
            _selection.transform.eulerAngles = new Vector3(0, 0, 0);
            _selection.transform.localScale = new Vector3(1, Constants.SQRT_TWO / transform.localScale.y, 1);
            // Here the position is treated as whole-unit tile coordinates, not sub-tiles: no
            // division by 6 is applied.
            var pos = new Vector3(position.x + 0.5f, (position.y + 0.5f) * Constants.SQRT_TWO, 0);
            // GameManager.Depth raises both y and z by the same amount, so the highlight sorts
            // correctly against the terrain at that spot.
            var depth = GameManager.Instance.Depth(pos);
            pos = new Vector3(pos.x, pos.y + depth, pos.z + depth);
            _selection.gameObject.transform.position = pos;
            _selection.gameObject.transform.position += new Vector3(0, -0.25f, -0.25f);
            _selection.GetComponent<SpriteRenderer>().size = (Vector2.one * 1.25f);
        }

        protected void OnDestroy()
        {
            // Skipped while quitting or transitioning scenes.
            if (!GameManager.ApplicationQuitting && !GameManager.SceneTransitioning)
                Destroy(_selection);
        }
    }
}
