/*
 * Result returned by ReceiveDamage: whether the hit landed and how much damage was applied.
 */
namespace Wish
{
    public class DamageHit
    {
        public bool hit;
        public float damageTaken;
    }
}
