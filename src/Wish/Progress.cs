/*
 * A Unity asset holding one progress ID string, creatable from the asset menu.
 */
using UnityEngine;
namespace Wish
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "Progress", menuName = "Progress", order = 5)]
    public class Progress : ScriptableObject
    {
        public string progressID;
    }
}
