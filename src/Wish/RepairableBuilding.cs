/*
 * Switches a building between locked and unlocked objects based on a world progress flag.
 * Initialize reads the flag at scene load and calls Unlock or Lock. Unlock and Lock write the flag
 * and toggle the objects. While this component is enabled, OnSetProgressBoolWorld also switches to
 * the unlocked objects whenever GameSave reports that flag set to true.
 */
using UnityEngine;

namespace Wish
{
    public class RepairableBuilding : MonoBehaviour, IInitializeOnSceneLoad
    {
        [SerializeField] private Progress progressToken;
        
        [SerializeField] private GameObject lockedObjects;
        [SerializeField] private GameObject unlockedObjects;

        private void OnEnable()
        {
            GameSave.onSetProgressBoolWorld += OnSetProgressBoolWorld;
        }

        private void OnDisable()
        {
            GameSave.onSetProgressBoolWorld -= OnSetProgressBoolWorld;
        }

        private void OnSetProgressBoolWorld(string progress, bool value)
        {
            if (progress.Equals(progressToken.progressID))
            {
                // Only true is acted on; false leaves the objects as they are.
                if (value)
                {
                    lockedObjects.SetActive(false);
                    unlockedObjects.SetActive(true);
                }
            }
        }

        public void Initialize()
        {
            if (GameSave.Instance.GetProgressBoolWorld(progressToken.progressID))
            {
                Unlock();
            }
            else
            {
                Lock();
            }
        }

        public int Order => 50;

        public void Unlock()
        {
            // Writes the flag only when it is not yet set, so repeated unlocks do not store it
            // again.
            if (!GameSave.Instance.GetProgressBoolWorld(progressToken.progressID))
                GameSave.Instance.SetProgressBoolWorld(progressToken.progressID, true);
            lockedObjects.SetActive(false);
            unlockedObjects.SetActive(true);
        }

        public void Lock()
        {
            // Always writes false, even when the flag is already false.
            GameSave.Instance.SetProgressBoolWorld(progressToken.progressID, false);
            lockedObjects.SetActive(true);
            unlockedObjects.SetActive(false);
        }
    }
}
