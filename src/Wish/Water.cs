/*
 * A liquid surface that bobs along local Z forever from Start, tells a fishing rod when its bobber
 * enters or leaves the trigger, and has inspector buttons that give the renderer a material copy
 * whose noise tiles with the object's scale.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Wish {
	public class Water : MonoBehaviour {
		[SerializeField]
		private Material _liquidMaterial;
        [SerializeField]
        private float _waterBob = 0.25f, _bobDuration = 5f; 
        [SerializeField]
        private bool _updateMeshOnValidate;
        [SerializeField]
        private LiquidType liquidType;
        
		[Button]
		private void UpdateWaterMesh() {
			// A new Material keeps the shared asset unchanged; water tiles noise at a third of
			// scale on both axes, so scale (6,3) gives (2,1).
			Material material = new Material(_liquidMaterial);
            material.SetTextureScale("_NoiseTex", transform.localScale / 3);
			GetComponent<MeshRenderer>().material = material;
		}

        [Button]
		private void UpdateLavaMesh() {
			Material material = new Material(_liquidMaterial);
            // Lava keeps the full horizontal scale, so scale (6,3) gives (6,1).
            material.SetTextureScale("_NoiseTex", new Vector2(transform.localScale.x / 1, transform.localScale.y / 3));
			GetComponent<MeshRenderer>().material = material;
		}

		private void Start() {
			// Loops of -1 repeat without end, rising by _waterBob and back, each leg taking
			// _bobDuration seconds.
			transform.DOLocalMoveZ(transform.localPosition.z + _waterBob, _bobDuration).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
		}

		private void OnTriggerEnter2D(Collider2D collider) {
			// Matched by object name, so any collider named Bobber must also carry a Bobber
			// component.
			if (collider.name == "Bobber")
				collider.GetComponent<Bobber>().FishingRod.BobberInWater = true;
		}

		private void OnTriggerExit2D(Collider2D collider) {
			if (collider.name == "Bobber")
				collider.GetComponent<Bobber>().FishingRod.BobberInWater = false;
		}
	}
}
