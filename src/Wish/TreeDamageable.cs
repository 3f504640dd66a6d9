/*
 * Lets a tree's cobweb be knocked off. ReceiveDamage accepts only Pickaxe damage delivered by a
 * pickaxe or scythe hit, reports a hit of 1 and calls DropSilk. If the tree's data still has a
 * cobweb, DropSilk spawns pickup 2005, plus a second one when isCobweb is set and the Foraging6b
 * exploration node is held. It then clears the flag, saves and sends the tree's metadata, and
 * refreshes its forageables.
 */
using UnityEngine;
using DG.Tweening;

namespace Wish
{
    public class TreeDamageable : Entity, IDamageReceiver
    {
        [SerializeField]
        private Tree tree;
        [SerializeField]
        private bool isCobweb;

        public DamageHit ReceiveDamage(DamageInfo damageInfo)
        {
            // Any other damage reports no hit and zero damage, and the tree is left untouched.
            if (damageInfo.damageType != DamageType.Pickaxe || (damageInfo.hitType != HitType.Pickaxe && damageInfo.hitType != HitType.Scythe))
            {
                return new DamageHit() { hit = false, damageTaken = 0f };
            }
            DropSilk();

            // A hit is reported even when there was no cobweb to drop.
            return new DamageHit() { hit = true, damageTaken = 1f };
        }

        public void DropSilk()
        {
            if (!tree.data.cobweb)
                return;

            // The first pickup lands 0.25 units right of the tree and the bonus one 0.35 units
            // right.
            Pickup.Spawn(transform.position.x + 0.25f, transform.position.y, transform.position.z, 2005, 1, false, 0.4f, Pickup.BounceAnimation.Fall, 1f, -75f);
            if (isCobweb && GameSave.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging6b", true))
            {
                Debug.Log("Drop silk");
                Pickup.Spawn(transform.position.x + 0.35f, transform.position.y, transform.position.z, 2005, 1, false, 0.4f, Pickup.BounceAnimation.Fall, 1f, -75f);
            }
            tree.data.cobweb = false;
            tree.SaveMeta();
            tree.SendNewMeta(tree.meta);
            tree.SetupForageables();
        }

        public Vector3 HitPosition => transform.position + new Vector3(0.25f, 0.125f, -0.125f);
    }
}
