/*
 * Switches a shopping-center scene between pre-wish and post-wish asset sets and replays a short
 * walk by three named NPCs. SetWish runs directly, or through Odin when shoppingCenterType is
 * edited in the inspector. It activates one asset list and deactivates the other. Pressing T while
 * input is allowed calls SetNPCAnimations. That method records each walker's first position in
 * npcPosition, puts it back there on every replay and starts its path again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;
using UnityEngine.Events;

namespace Wish
{
    public class ShoppingCenterManager : MonoBehaviour
    {
        [OnValueChanged("SetWish")]
        public ShoppingCenterType shoppingCenterType;

        [SerializeField]
        [Header("Assets")]
        private List<GameObject> _preWishAssets;
        [SerializeField]
        private List<GameObject> _postWishAssets;

        private void Awake()
        {
        }
        private void Update()
        {
            if (PlayerInput.AllowInput)
            {
                if(Input.GetKeyDown(KeyCode.T))
                {
                    SetNPCAnimations();
                }
            }
        }

        // Keyed by the walkers themselves, so a walker hidden by the last replay, which
        // GameObject.Find no longer sees, is still found here.
        Dictionary<AI, Vector3> npcPosition = new Dictionary<AI, Vector3>();
        public void SetNPCAnimations()
        {
            // TryAdd keeps only the first recorded position, and the next line moves Woman1 back
            // to it on every replay.
            AI woman1 = npcPosition.Keys.FirstOrDefault(npc => npc.name == "Woman1") ?? GameObject.Find("Woman1").GetComponent<AI>();
            npcPosition.TryAdd(woman1, woman1.transform.position);
            woman1.transform.position = npcPosition[woman1];

            npcPosition[woman1] = woman1.transform.position;
            // Woman1 is hidden for one second and then shown. Her path starts 0.75 seconds later,
            // so she reappears at her start before walking.
            woman1.gameObject.SetActive(false);

            DOVirtual.DelayedCall(1f, () =>
            {
                woman1.gameObject.SetActive(true);
                DOVirtual.DelayedCall(0.75f, () =>
                {
                    woman1.SetFullPath();
                });
            });

            AI woman2 = npcPosition.Keys.FirstOrDefault(npc => npc.name == "Woman2") ?? GameObject.Find("Woman2").GetComponent<AI>(); 
            npcPosition.TryAdd(woman2, woman2.transform.position);
            woman2.transform.position = npcPosition[woman2];
            // Woman2 is shown at her start at once and hides 0.75 seconds after her path's
            // completion callback runs.
            woman2.gameObject.SetActive(true);
            woman2.SetFullPath(() =>
            {
                DOVirtual.DelayedCall(0.75f, () => woman2.gameObject.SetActive(false));
            });

            // Nathaniel is looked up with GameObject.Find on each replay, which finds only active
            // objects.
            AI nathan = GameObject.Find("Nathaniel").GetComponent<AI>(); 
            npcPosition.TryAdd(nathan, nathan.transform.position);
            nathan.transform.position = npcPosition[nathan];
            nathan.gameObject.SetActive(true);
            nathan.SetFullPath();
        }

        /// <summary>
        /// Activates every pre-wish asset and deactivates every post-wish asset; SetToPostWish does
        /// the reverse.
        /// </summary>
        public void SetToPreWish()
        {
            foreach(GameObject preWishAsset in _preWishAssets)
            {
                preWishAsset.SetActive(true);
            }
            foreach (GameObject postWishAsset in _postWishAssets)
            {
                postWishAsset.SetActive(false);
            }
        }
        public void SetToPostWish()
        {
            foreach (GameObject preWishAsset in _preWishAssets)
            {
                preWishAsset.SetActive(false);
            }
            foreach (GameObject postWishAsset in _postWishAssets)
            {
                postWishAsset.SetActive(true);
            }
        }

        public void SetWish()
        {
            // Any other value leaves both asset lists as they are.
            switch(shoppingCenterType)
            {
                case ShoppingCenterType.PreWish:
                    SetToPreWish();
                    break;
                case ShoppingCenterType.PostWish:
                    SetToPostWish();
                    break;
            }
        }

    }
}
