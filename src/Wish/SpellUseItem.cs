/*
 * Forms the base for spells. Casting drives Using, and SpellEvent forwards a use to Player's slot
 * 1 or slot 2 event according to SpellSlot; any other slot raises nothing.
 */
using UnityEngine;

namespace Wish
{
    public class SpellUseItem : Weapon
    {
        public bool Casting { get; protected set; }
        public byte SpellSlot { get; set; }

        [SerializeField] protected float manaCost;
        
        public override bool Using => Casting;

        protected void SpellEvent(Vector2 offset, byte[] meta = null)
        {
            switch (SpellSlot)
            {
                case 1:
                    Player.spell1Event?.Invoke(offset, meta);
                    break;
                case 2:
                    Player.spell2Event?.Invoke(offset, meta);
                    break;
            }
        }
    }
}
