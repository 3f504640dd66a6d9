/*
 * Data for one hit, passed to ReceiveDamage, which rescales damage and knockBack in place before
 * applying them.
 */
using UnityEngine;

namespace Wish
{
    public class DamageInfo
    {
        public float damage;
        public DamageType damageType;
        public HitType hitType;
        public Vector3 hitPoint;
        public float knockBack;
        public Transform sender;
        public bool crit;
        public float power;
        public bool stun;
        public int level;
    }
}
