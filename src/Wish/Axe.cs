/*
 * Picks the axe-able decoration nearest the mouse each frame and hits it when a queued tool action
 * fires. For the local owner, LateUpdate first lets Tool compute the clamped sub-tile mouse
 * position. It then scans a 13×13 sub-tile square around that point and stores the closest match
 * in _currentTree, and the selection sprite is moved onto it. When Tool.Use1 later calls Action,
 * the stored decoration is hit according to its type: a Tree or a Wood takes damage and raises
 * onAxeHit, and any other placed axeable decoration is removed from the grid.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Wish
{
    /// <summary>
    /// Shares Tool's late execution order, so this LateUpdate runs after scripts with a lower order
    /// in the same frame.
    /// </summary>
    [DefaultExecutionOrder(8000)]
    public class Axe : Tool
    {
        [Header("Axe Settings")] [SerializeField]
        private float _power = 1f;

        [SerializeField] private int _breakingPower = 0;

        public int woodcuttingSkill;

        [SerializeField] protected List<GameObject> _hitParticles;

        /// <summary>
        /// Target chosen by the most recent LateUpdate; Action reads it instead of its position
        /// argument, so a hit lands on whatever was selected when the delayed action fires.
        /// </summary>
        protected Decoration _currentTree;

        /// <summary>
        /// Raised for each tree or wood hit with the sub-tile position, the damage (10000 once a
        /// tree is dying), the breaking power and the crit flag.
        /// </summary>
        public static UnityEngine.Events.UnityAction<Vector2Int, float, float, bool> onAxeHit;

        protected override void LateUpdate()
        {
            // Only the owning player scans for targets; during scene transitions the previous
            // _currentTree is left as it was.
            if (player.IsOwner && !GameManager.SceneTransitioning)
            {
                base.LateUpdate();
                _selection.SetActive(true);
                // Cleared before the scan so that a frame with no candidate leaves Action with
                // nothing to hit.
                _currentTree = null;
                var x = new List<Decoration>();
                // Offsets run from -6 to 6, so 169 sub-tiles are sampled, centred on the mouse.
                for (var i = -6; i <= 6; i++)
                for (var j = -6; j <= 6; j++)
                {
                    var pos = mousePosFloat + new Vector2(i, j);
                    // Each sample is clamped to 1.5 world units (9 sub-tiles) either side of the
                    // player, converted to sub-tiles. For example, with the player at x = 10 the
                    // range is 51 to 69, so targets out of reach fold onto the box edge.
                    pos.x = Mathf.Clamp(pos.x, (player.ExactPosition.x - 1.5f) * 6, (player.ExactPosition.x + 1.5f) * 6);
                    pos.y = Mathf.Clamp(pos.y, (player.ExactPosition.y - 1.5f) * 6, (player.ExactPosition.y + 1.5f) * 6);
                    this.pos = new Vector2Int((int) pos.x, (int) pos.y);
                    var decoration = GameManager.Instance.TryGetObjectSubTile<Decoration>(
                        new Vector3Int(this.pos.x, this.pos.y, 0), out var deco)
                        ? deco
                        : null;
                    if (decoration != null)
                    {
                        if (decoration.axeable && !x.Contains(deco))
                        {
                            // Trees already fading out after their final hit are skipped, so the
                            // selection never sticks to a dying stump.
                            if(deco is Tree tree && tree.Dying) continue;
                            x.Add(decoration);
                        }
                    }
                }

                if (x.Count > 0)
                {
                    // Candidates are ranked by the distance from the mouse to each decoration's
                    // centre (position plus half its size), so the one nearest the cursor wins
                    // even when several are in reach.
                    x = x.OrderBy(d => Vector2.Distance(mousePosFloat, d.Position.ToVector2() + d.size.ToVector2() / 2))
                        .ToList();
                    _currentTree = x[0];
                    SetSelectionOnDecoration(_currentTree);
                }
                else
                {
                    _selection.SetActive(false);
                }
            }

            // Animator parameters are refreshed for every player, including non-owners, so remote
            // axes animate too.
            _animator.SetInteger("Direction", (int) player.facingDirection);
            _animator.SetBool("Swinging", Attacking);
            _animator.SetFloat("AttackSpeed", AttackSpeed());
        }

        protected override void Action(Vector2Int position)
        {
            base.Action(position);
            // A crit doubles the base power before the random spread is applied. With _power 1, a
            // crit gives 2, then a value between 1.5 and 2.5.
            var crit = Utilities.Chance(player.GetStat(StatType.WoodcuttingCrit));
            var power = crit ? _power * 2 : _power;
            power *= Random.Range(0.75f, 1.25f);
            if (_currentTree is Tree tree)
            {
                // Tree.Hit returns the damage after its profession multipliers, and that value is
                // what the event reports.
                var damage = tree.Hit(power, Player.Instance.transform.position, crit);
                onAxeHit?.Invoke(new Vector2Int(tree.Position.x, tree.Position.y), tree.Dying ? 10000 : damage,
                    _breakingPower, crit);
                if (_hitParticles != null && _hitParticles.Count > 0)
                {
                    // The small random offset spreads the particles so repeated hits don't stack
                    // in one spot. The z shift mirrors the y shift, keeping the depth in line with
                    // the height.
                    var offset = new Vector2(Random.Range(-0.25f, 0.25f), Random.Range(-0.125f, 0.125f));
                    ParticleManager.Instance.InstantiateAnimation(_hitParticles[Random.Range(0, _hitParticles.Count)],
                        _currentTree.HitPosition + new Vector3(offset.x, -0.25f + offset.y, -0.25f - offset.y));
                }
            }
            else if (_currentTree is Wood gatherable)
            {
                gatherable.Hit(power, _breakingPower, crit);
                onAxeHit?.Invoke(new Vector2Int(gatherable.Position.x, gatherable.Position.y), gatherable ? 10000 : power,
                    _breakingPower, crit);
            }
            else if (_currentTree && _currentTree.Placed && _currentTree.axeable)
            {
                // Other axeable decorations have no health, so a single hit removes them from the
                // active scene's grid.
                GameManager.Instance.DeleteObjectSubTile(_currentTree.Position, _currentTree.size, (int) ScenePortalManager.ActiveSceneIndex, true);
            }
        }
    }
}
