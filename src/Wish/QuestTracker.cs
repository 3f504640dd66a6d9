/*
 * A toggleable on-screen quest tracker whose visibility is stored per character under the key
 * QuestTrackerVisible. Start writes true if no value is stored yet, then applies the stored value.
 * Clicks flip the value with a small bounce and a sound and save it. SetTempVisible changes what
 * is shown without saving, so SetToPlayerPrefVisible can restore the saved state later.
 */
using UnityEngine;

using UnityEngine.UI;
using Steamworks;
using TMPro;
using UnityEngine.EventSystems;
using DG.Tweening;
using QFSW.QC;

namespace Wish
{
    public class QuestTracker : SingletonBehaviour<QuestTracker>, IPointerDownHandler
    {
        [SerializeField]
        private GameObject visibleImage;
        [SerializeField]
        private GameObject unvisibleImage;
        [SerializeField]
        private GameObject questTracker;
        public bool Visible { get; private set; } = true;

        // Start is called before the first frame update
        void Start()
        {
            if(!SingletonBehaviour<GameSave>.Instance.TryGetProgressBoolCharacter("QuestTrackerVisible", out bool isVisible))
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("QuestTrackerVisible", true);

            SetToPlayerPrefVisible();
        }

        void LateUpdate()
        {
            // Moving to the last sibling every frame keeps the tracker drawn above the other UI
            // elements under the same parent.
            transform.SetAsLastSibling();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            SetVisible(!Visible);
            AudioManager.Instance.PlayOneShot(SingletonBehaviour<Prefabs>.Instance.toggleQuestTrackerSound, Player.Instance.GraphicsPosition, 0.25f);
        }

        public void SetVisible(bool visible)
        {
            RectTransform rt = GetComponent<RectTransform>();
            // Completing any running tween first returns the anchor to its resting place, so quick
            // repeated clicks don't make it drift. The relative move then goes 1.5 units down and
            // yoyos back once.
            rt.DOKill(true);
            rt.DOAnchorPos(new Vector2(0.0f, -1.5f), 0.1f).SetRelative().SetLoops(2, LoopType.Yoyo);
            visibleImage.SetActive(!visible);
            unvisibleImage.SetActive(visible);
            questTracker.SetActive(visible);
            Visible = visible;
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("QuestTrackerVisible", Visible);
        }

        public void SetTempVisible(bool visible)
        {
            visibleImage.SetActive(!visible);
            unvisibleImage.SetActive(visible);
            questTracker.SetActive(visible);
            Visible = visible;
        }

        public void SetToPlayerPrefVisible()
        {
            Visible = SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter("QuestTrackerVisible");
            SetVisible(Visible);
        }
    }
}
