/*
 * Draws a fence gate that the player toggles open or closed, choosing between north-south and
 * east-west models from the fences around it. Local toggles save the state and broadcast the new
 * meta through GameManager.onDecorationMetaUpdated. ReceiveNewMeta applies incoming state without
 * broadcasting it again. Open and Close set the flag and recompute the bitmask, which then redraws
 * the gate.
 */
using UnityEngine;

using DG.Tweening;
using ZeroFormatter;

namespace Wish
{
    public class FenceGate : Decoration, IInteractable
    {
        protected FenceGateData data;

        [SerializeField]
        private GameObject closedNorthSouth;

        [SerializeField]
        private GameObject openNorthSouth;

        [SerializeField]
        private GameObject closedEastWest;

        [SerializeField]
        private GameObject openEastWest;

        public void Interact(int interactType)
        {
            OpenOrCloseGate();
        }

        public void EndInteract(int interactType)
        {
        }

        public void Target()
        {
        }

        public void UnTarget()
        {
        }

        public override void SetMeta(DecorationPositionData decorationData)
        {
            base.SetMeta(decorationData);

            if (!DeserializeMeta<FenceGateData>(meta, out data))
            {
                data = new FenceGateData();
            }

            // This toggle and the delayed one below flip open twice, so the gate ends in its
            // loaded state. Each flip also saves and broadcasts meta. The delayed flip reruns
            // GetVariation against the grid as it stands 0.05 s later.
            OpenOrCloseGate();

            DOVirtual.DelayedCall(0.05f, delegate
            {
                OpenOrCloseGate();
            });
        }

        public override void SaveMeta()
        {
            base.SaveMeta();
            meta = ZeroFormatterSerializer.Serialize(data);
        }

        public override void SendNewMeta(byte[] newMeta)
        {
            GameManager.onDecorationMetaUpdated?.Invoke(Position, sceneID, newMeta);
        }

        public override void ReceiveNewMeta(byte[] newMeta)
        {
            // Applies remote state through Open or Close only. No SaveMeta or SendNewMeta happens
            // here, so receiving a change does not re-broadcast it.
            DeserializeMeta<FenceGateData>(newMeta, out data);

            if (data.open)
                Open();
            else
                Close();
        }

        [Sirenix.OdinInspector.Button]
        public void SetVariation(int variation)
        {
            data.variation = variation;
        }

        public void GetVariation()
        {
            // Uses the same bitmask as Fence: right 1, up 2, left 4, down 8, counting only Fence
            // objects.
            data.variation = GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(6, 0, 0), out Fence _) ? 1 : 0;
            data.variation += GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(0, 6, 0), out Fence _) ? 2 : 0;
            data.variation += GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(-6, 0, 0), out Fence _) ? 4 : 0;
            data.variation += GameManager.Instance.TryGetObjectSubTile(Position + new Vector3Int(0, -6, 0), out Fence _) ? 8 : 0;

            SetVisual();
        }

        private void SetVisual()
        {
            // All four models are hidden first, so exactly one is active after the switch.
            closedNorthSouth.SetActive(false);
            openNorthSouth.SetActive(false);
            closedEastWest.SetActive(false);
            openEastWest.SetActive(false);

            // Only fences both above and below (2 + 8 = 10) select the east-west models. Every
            // other mask, including 15 for all four sides, uses north-south.
            switch (data.variation)
            {
                // up + down
                case 10:
                    if (data.open)
                        openEastWest.SetActive(true);
                    else
                        closedEastWest.SetActive(true);
                    break;
                default:
                    if (data.open)
                        openNorthSouth.SetActive(true);
                    else
                        closedNorthSouth.SetActive(true);
                    break;
            }
        }

        private void OpenOrCloseGate()
        {
            if (data.open)
            {
                Close();
                SaveMeta();
                SendNewMeta(meta);
            }
            else
            {
                Open();
                SaveMeta();
                SendNewMeta(meta);
            }
        }

        private void Open()
        {
            data.open = true;
            GetVariation();
        }

        private void Close()
        {
            data.open = false;
            GetVariation();
        }
    }
}
