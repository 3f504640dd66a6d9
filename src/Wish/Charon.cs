/*
 * Shows or hides this object on scene initialization from the saved "Charon" character progress
 * flag.
 */
using UnityEngine;

namespace Wish
{
    public class Charon : MonoBehaviour, IInitializeOnSceneLoad
    {
        public void Initialize()
        {
            gameObject.SetActive(GameSave.Instance.GetProgressBoolCharacter("Charon"));
        }

        public int Order => 10;
    }
}
