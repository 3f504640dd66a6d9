/*
 * Gives plant entities a walk-through sway. When a moving player stays in the trigger, a two-stage
 * DOTween on the material's _Sway value bends the plant away and springs it back. If the graphics
 * have a MeshGenerator, the plant's world position reaches its material after every mesh rebuild.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Wish {
    /// <summary>
    /// Component that lets plants have *cool* effects
    /// to make them look more interactive and juicy!
    /// </summary>
    public class Plant : Entity {
        [SerializeField] protected bool _canWalkThrough = true;
        [SerializeField] protected float _walkThroughSwayMultiplier = 1f;

        protected bool _swaying;

        protected override void Awake()
        {
            base.Awake();

            if (!Graphics) return;

            var generator = Graphics.GetComponent<MeshGenerator>();

            if (generator)
            {
                var meshRend = Graphics.GetComponent<MeshRenderer>();
                // Runs after every mesh generation, so the shader offsets track the plant's
                // position even when the mesh is rebuilt later.
                generator.OnMeshGenerated += new UnityAction(() =>
                {
                    meshRend.material.SetFloat("_xOffset", transform.position.x);
                    meshRend.material.SetFloat("_yOffset", transform.position.y);
                    meshRend.material.SetFloat("_ZVal", transform.position.z);
                });
            }

            // The sway below depends on trigger contact, so removing the BoxCollider2D disables it
            // unless another trigger collider remains.
            if (!_canWalkThrough)
                Destroy(GetComponent<BoxCollider2D>());
        }

        /// <summary>
        /// Ignores the collider if it's a player, instead
        /// sways the mesh on the x axis.
        /// </summary>
        /// <param name="col">The player in question.</param>
        protected void OnTriggerStay2D(Collider2D col)
        {
            var player = col.GetComponent<Player>();
            // _swaying blocks a new tween until the current one finishes. Players moving below a
            // squared speed of 0.1 don't start one.
            if (!_swaying && player != null)
            {
                if (player.Velocity.sqrMagnitude > 0.1f)
                {
                    _swaying = true;
                    // dir is the horizontal gap from the player to a point half a unit right of
                    // the plant's origin; its sign sets the lean direction.
                    var dir = (transform.position + Vector3.right * .5f - player.transform.position).x;
                    var mult = 1.4f * _walkThroughSwayMultiplier;

                    float multiplier;
                    if (Mathf.Abs(player.Velocity.x) > Mathf.Abs(player.Velocity.y))
                    {
                        multiplier = Mathf.Sign(dir) * mult * 0.85f;
                    } else
                    {
                        // Vertical movement weakens the sway with horizontal distance: dir 0.2
                        // with the default multiplier gives 0.8 × 1.4 = 1.12.
                        multiplier = Mathf.Sign(dir) * (1f - Mathf.Abs(dir)) * mult;
                    }

                    // First the plant leans to 0.45 × multiplier over 0.16 s and back, then
                    // counter-leans to −0.125 × multiplier over 0.1 s and back. After about 0.52
                    // s, _Sway resets and the flag clears.
                    DOVirtual.Float(0f, 0.45f * multiplier, 0.16f, (x) =>
                    {
                        Renderer.material.SetFloat("_Sway", x);
                    }).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutSine).OnComplete(() =>
                    {
                        DOVirtual.Float(0f, -0.125f * multiplier, 0.1f, (x) =>
                        {
                            Renderer.material.SetFloat("_Sway", x);
                        }).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            Renderer.material.SetFloat("_Sway", 0f);
                            _swaying = false;
                        });
                    });
                }
            }
        }
    }
}
