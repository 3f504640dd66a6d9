/*
 * Locates the visual part of an object and provides editor helpers that build 2D box colliders
 * from it. On Awake, GetGraphics picks a graphics transform: first a child named "Graphics", then
 * the root if it has a Renderer, then the first Renderer found in children. It then caches that
 * transform's SpriteRenderer and Renderer. The collider helpers briefly add a box collider to the
 * first child, copy its size and offset onto the root's own collider, and then remove the
 * temporary one.
 */
using UnityEngine;

namespace Wish {
    public class Entity : MonoBehaviour {
        protected Transform graphics;
        protected SpriteRenderer _spriteRenderer;
        protected Renderer _renderer;

        public Transform Graphics => graphics;
        public virtual SpriteRenderer SpriteRenderer => _spriteRenderer;
        public virtual Renderer Renderer => _renderer;

        protected virtual void Awake() {
            GetGraphics();
        }

        private void GetGraphics() {
            // An already assigned transform is kept as it is, so the search only runs while
            // nothing has been set.
            if (graphics) return;

            graphics = transform.Find("Graphics");

            // Try to grab renderer on root game object
            if (!graphics) {
                _renderer = GetComponent<Renderer>();

                // Found valid renderer
                if (_renderer)
                    graphics = transform;
            }

            // Try to grab renderer in children
            if (!graphics) {
                _renderer = GetComponentInChildren<Renderer>();

                if (_renderer) {
                    graphics = _renderer.transform;
                }
            }

            // The renderers are read again from the chosen transform, so with a "Graphics" child
            // both come from that child and may be null if it has none.
            if (graphics) {
                _spriteRenderer = graphics.GetComponent<SpriteRenderer>();
                _renderer = graphics.GetComponent<Renderer>();
            }
        }

        [ContextMenu("Setup Collider")]
        protected virtual void SetupCollider() {
            var graphicsCollider = transform.GetChild(0).gameObject.AddComponent<BoxCollider2D>();
            var objCollider = gameObject.AddComponent<BoxCollider2D>();

            objCollider.size = graphicsCollider.size * 3 / 4;
            objCollider.offset = graphicsCollider.offset;
            objCollider.isTrigger = true;

            DestroyImmediate(graphicsCollider);
        }

        [ContextMenu("Setup Full Collider")]
        protected virtual void SetupFullCollider() {
            var graphicsCollider = transform.GetChild(0).gameObject.AddComponent<BoxCollider2D>();
            var objCollider = gameObject.AddComponent<BoxCollider2D>();

            objCollider.size = graphicsCollider.size;
            objCollider.offset = graphicsCollider.offset;
            objCollider.isTrigger = false;

            DestroyImmediate(graphicsCollider);
        }
    }
}
