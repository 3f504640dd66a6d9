/*
 * Draws a fence piece whose connector objects link it to fences on its four sides. The connection
 * state is a four-bit number in the serialized fence data. GetVariation probes the positions six
 * units right, up, left and down, and SetVisual turns connectors on from those bits. When a fence
 * is placed it shows its saved state at once, then after a short delay recomputes it and asks each
 * adjacent fence and gate to recompute theirs. Disabling a fence triggers the same neighbor
 * refresh.
 */
using UnityEngine;

using DG.Tweening;
using ZeroFormatter;

namespace Wish
{
    public class Fence : Decoration
    {
        /// <summary>
        /// Serialized state for this piece, where variation holds the connector bitmask. SetMeta
        /// fills it, either from meta or as a new default instance.
        /// </summary>
        protected FenceData data;

        [SerializeField]
        protected GameObject leftConnector;

        [SerializeField]
        protected GameObject rightConnector;

        [SerializeField]
        protected GameObject topConnector;

        [SerializeField]
        protected GameObject bottomConnector;

        /// <summary>
        /// Asks every fence and gate at the four adjacent positions to rebuild its own bitmask and
        /// visuals, so their connectors follow this piece appearing or going away. Each neighbor
        /// recomputes from the grid, not from this fence's data.
        /// </summary>
        void UpdateNeighbors()
        {
            if (GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(6, 0, 0), out Fence fenceRight))
            {
                fenceRight.GetVariation();
            }

            if (GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(0, 6, 0), out Fence fenceUp))
            {
                fenceUp.GetVariation();
            }

            if (GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(-6, 0, 0), out Fence fenceLeft))
            {
                fenceLeft.GetVariation();
            }

            if (GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(0, -6, 0), out Fence fenceDown))
            {
                fenceDown.GetVariation();
            }

            // Gates are looked up separately at the same four offsets. A gate picks its model from
            // its own fence neighbors, so it must refresh too.
            if (GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(6, 0, 0), out FenceGate gateRight))
            {
                gateRight.GetVariation();
            }

            if (GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(0, 6, 0), out FenceGate gateUp))
            {
                gateUp.GetVariation();
            }

            if (GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(-6, 0, 0), out FenceGate gateLeft))
            {
                gateLeft.GetVariation();
            }

            if (GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(0, -6, 0), out FenceGate gateDown))
            {
                gateDown.GetVariation();
            }
        }

        public override void SetMeta(DecorationPositionData decorationData)
        {
            base.SetMeta(decorationData);

            // Falls back to a new FenceData when DeserializeMeta reports failure, so data is set
            // after this line whatever meta held.
            if (!DeserializeMeta<FenceData>(meta, out data))
            {
                data = new FenceData();
            }

            // Shows the saved connector state right away, before any neighbors are queried.
            SetVisual();

            // After 0.05 s the bitmask is recomputed from the grid as it stands then, and the
            // neighbors refresh, so a fence placed beside existing ones updates both itself and
            // them. The saved variation is overwritten by this result.
            DOVirtual.DelayedCall(0.05f, delegate
            {
                GetVariation();
                UpdateNeighbors();
            });
        }

        public override void SaveMeta()
        {
            base.SaveMeta();
            // Only data is serialized, so a GetVariation result reaches meta only when SaveMeta
            // runs after it.
            meta = ZeroFormatterSerializer.Serialize(data);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Skips the neighbor refresh while the app quits, during a scene transition, or when
            // no GameManager instance exists, since the refresh goes through GameManager.
            if (!GameManager.ApplicationQuitting && !GameManager.SceneTransitioning && GameManager.Instance)
                UpdateNeighbors();
        }

        /// <summary>
        /// Inspector button for setting the bitmask by hand. It does not call SetVisual, and the
        /// next GetVariation replaces the value.
        /// </summary>
        [Sirenix.OdinInspector.Button]
        public void SetVariation(int variation)
        {
            data.variation = variation;
        }

        private void GetVariation()
        {
            // Builds the bitmask: right adds 1, up 2, left 4, down 8. Example: fences to the right
            // and below give 1 + 8 = 9, which SetVisual shows as the right and bottom connectors.
            // Only Fence objects count, so a gate beside this fence leaves its bit at 0.
            data.variation = GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(6, 0, 0), out Fence _) ? 1 : 0;
            data.variation += GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(0, 6, 0), out Fence _) ? 2 : 0;
            data.variation += GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(-6, 0, 0), out Fence _) ? 4 : 0;
            data.variation += GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(0, -6, 0), out Fence _) ? 8 : 0;

            SetVisual();
        }

        private void SetVisual()
        {
            // Each case from 0 to 15 sets all four connectors from the bits (1 right, 2 top, 4
            // left, 8 bottom). There is no default branch, so any value outside 0 to 15 leaves the
            // connectors as they were.
            switch (data.variation)
            {
                // no connectors
                case 0:
                    leftConnector.SetActive(false);
                    rightConnector.SetActive(false);
                    topConnector.SetActive(false);
                    bottomConnector.SetActive(false);
                    break;
                // right
                case 1:
                    leftConnector.SetActive(false);
                    rightConnector.SetActive(true);
                    topConnector.SetActive(false);
                    bottomConnector.SetActive(false);
                    break;
                // up
                case 2:
                    leftConnector.SetActive(false);
                    rightConnector.SetActive(false);
                    topConnector.SetActive(true);
                    bottomConnector.SetActive(false);
                    break;
                // right + up
                case 3:
                    leftConnector.SetActive(false);
                    rightConnector.SetActive(true);
                    topConnector.SetActive(true);
                    bottomConnector.SetActive(false);
                    break;
                // left
                case 4:
                    leftConnector.SetActive(true);
                    rightConnector.SetActive(false);
                    topConnector.SetActive(false);
                    bottomConnector.SetActive(false);
                    break;
                // left + right
                case 5:
                    leftConnector.SetActive(true);
                    rightConnector.SetActive(true);
                    topConnector.SetActive(false);
                    bottomConnector.SetActive(false);
                    break;
                // left + up
                case 6:
                    leftConnector.SetActive(true);
                    rightConnector.SetActive(false);
                    topConnector.SetActive(true);
                    bottomConnector.SetActive(false);
                    break;
                // left + right + up
                case 7:
                    leftConnector.SetActive(true);
                    rightConnector.SetActive(true);
                    topConnector.SetActive(true);
                    bottomConnector.SetActive(false);
                    break;
                // down
                case 8:
                    leftConnector.SetActive(false);
                    rightConnector.SetActive(false);
                    topConnector.SetActive(false);
                    bottomConnector.SetActive(true);
                    break;
                // down + right
                case 9:
                    leftConnector.SetActive(false);
                    rightConnector.SetActive(true);
                    topConnector.SetActive(false);
                    bottomConnector.SetActive(true);
                    break;
                // down + up
                case 10:
                    leftConnector.SetActive(false);
                    rightConnector.SetActive(false);
                    topConnector.SetActive(true);
                    bottomConnector.SetActive(true);
                    break;
                // down + right + up
                case 11:
                    leftConnector.SetActive(false);
                    rightConnector.SetActive(true);
                    topConnector.SetActive(true);
                    bottomConnector.SetActive(true);
                    break;
                // down + left
                case 12:
                    leftConnector.SetActive(true);
                    rightConnector.SetActive(false);
                    topConnector.SetActive(false);
                    bottomConnector.SetActive(true);
                    break;
                // down + left + right
                case 13:
                    leftConnector.SetActive(true);
                    rightConnector.SetActive(true);
                    topConnector.SetActive(false);
                    bottomConnector.SetActive(true);
                    break;
                // down + left + up
                case 14:
                    leftConnector.SetActive(true);
                    rightConnector.SetActive(false);
                    topConnector.SetActive(true);
                    bottomConnector.SetActive(true);
                    break;
                // down + left + right + up
                case 15:
                    leftConnector.SetActive(true);
                    rightConnector.SetActive(true);
                    topConnector.SetActive(true);
                    bottomConnector.SetActive(true);
                    break;
            }
        }
    }
}
