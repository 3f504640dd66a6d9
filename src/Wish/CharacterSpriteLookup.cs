/*
 * Holds sprite arrays for skin, eyes, hair, shirt and pants styles on a singleton component.
 */
using UnityEngine;

namespace Wish
{
    public class CharacterSpriteLookup : SingletonBehaviour<CharacterSpriteLookup>
    {
        public Sprite[] skinStyles;
        public Sprite[] eyesStyles;
        public Sprite[] hairStyles;
        public Sprite[] shirtStyles;
        public Sprite[] pantsStyles;
    }
}
