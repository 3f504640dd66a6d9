/*
 * Singleton that swaps the software cursor between the default, chest and use textures. Awake
 * registers the instance and applies the default.
 */
using UnityEngine;

namespace Wish
{
    public class MouseVisualManager : MonoBehaviour
    {
        public static MouseVisualManager Instance;

        [SerializeField]
        private Texture2D _defaultMouseVisual;
        [SerializeField]
        private Texture2D _chestVisual;
        [SerializeField]
        private Texture2D _useVisual;

        void Awake()
        {
            Instance = this;
            SetDefault();
        }

        public void SetDefault()
        {
            // Unity takes the hotspot in pixels from the texture's top-left, so (0, 1) sits at
            // that corner.
            Cursor.SetCursor(_defaultMouseVisual, new Vector2(0, 1), CursorMode.ForceSoftware);
        }
        public void SetChest()
        {
            Cursor.SetCursor(_chestVisual, new Vector2(0.5f, 0.5f), CursorMode.ForceSoftware);
        }

        public void SetUse()
        {
            Cursor.SetCursor(_useVisual, new Vector2(0, 1), CursorMode.ForceSoftware);
        }
    }
}
