/*
 * On enable, sets the attached SpriteRenderer's sprite to the first spriteInformation entry whose
 * character and world progress flags are all true, or to defaultSprite when none match. Entries
 * are tried in list order, so more specific entries must come first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using Sirenix.OdinInspector;

namespace Wish
{
    public class ProgressBasedSprite : MonoBehaviour
    {
        /// <summary>
        /// Looks up the component on every access, so the object must carry a SpriteRenderer.
        /// </summary>
        private SpriteRenderer spriteRenderer => GetComponent<SpriteRenderer>();

        [SerializeField] private Sprite defaultSprite = null;
        [SerializeField] private List<ProgressBasedinformation> spriteInformation;

        void OnEnable()
        {
            foreach (ProgressBasedinformation info in spriteInformation)
            {
                // An entry whose token lists are both empty matches at once.
                bool allBoolTrue = true;

                foreach (Progress progress in info.characterProgressToken)
                {
                    if (!GameSave.Instance.GetProgressBoolCharacter(progress.progressID))
                    {
                        allBoolTrue = false;
                        break;
                    }
                }

                foreach (Progress progress in info.worldProgressToken)
                {
                    if (!GameSave.Instance.GetProgressBoolWorld(progress.progressID))
                    {
                        allBoolTrue = false;
                        break;
                    }
                }

                if (allBoolTrue)
                {
                    spriteRenderer.sprite = info.sprite;
                    return;
                }
            }

            spriteRenderer.sprite = defaultSprite;
        }
    }
}
