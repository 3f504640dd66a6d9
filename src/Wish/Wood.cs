/*
 * A breakable wood decoration. Hit always spawns a particle, subtracts damage only when the hit's
 * power meets _requiredPower, and calls Die once health reaches zero; otherwise it plays the hit
 * sound. Die plays the break sound and, for the local player's hit, deletes the tile object, drops
 * a random number of pickups and grants exploration experience.
 */
using UnityEngine;
using DG.Tweening;

namespace Wish
{
    public class Wood : Decoration
    {
        [Header("Rock Settings")]
        [SerializeField] protected float _health = 4;
        [SerializeField] protected float _experience = 1;
        [SerializeField] protected float _requiredPower;
        [SerializeField] protected ItemData _itemData;
        [SerializeField] protected ParticleSystem _breakParticle;
        [SerializeField] protected AudioClip woodHitSound;
        [SerializeField] protected AudioClip _woodBreakSound;
        public void Hit(float damage, float power, bool crit, bool hitFromLocalPlayer = true, bool homeIn = false)
        {
            ParticleManager.Instance.InstantiateParticle(_breakParticle, transform.position + new Vector3(0.5f, -0.15f, -1));

            if (power >= _requiredPower)
            {
                // From() plays the squash from the stretched scale back to the current one.
                graphics.DOScale(new Vector3(1.1f, 0.9f, 1), 0.35f).From().SetEase(Ease.OutBounce);
                _health -= damage;
            }
            // Health is checked even when power was too low, so a piece already at zero breaks on
            // any hit.
            if (_health <= 0)
            {
                Die(hitFromLocalPlayer, homeIn);
            }
            else
            {
                if (woodHitSound)
                {
                    AudioManager.Instance.PlayOneShot(woodHitSound, transform.position, 0.25f, 0.1f, 1, 1);
                }
            }
        }
        public void Die(bool hitFromLocalPlayer = true, bool homeIn = false)
        {
            if (_woodBreakSound)
            {
                AudioManager.Instance.PlayOneShot(_woodBreakSound, transform.position, 0.25f, 0.1f, 1, 1);
            }
            // Only the hitting client removes the object, spawns drops and gains experience; other
            // clients only play the sound.
            if (hitFromLocalPlayer == true)
            {
                GameManager.Instance.DeleteObjectSubTile(Position, size, (int)ScenePortalManager.ActiveSceneIndex);
                Vector3 pos = new Vector3(transform.position.x + .5f, transform.position.y + 1f * Mathf.Cos(Mathf.PI / 4), transform.position.z);
                // The bound is drawn again on every check. With skill 0 it is at most 1.25, so the
                // first pickup always spawns and a second only if that check's draw exceeds 1.
                for (int i = 0; i < Random.Range(0.01f, 1.25f + (float)Player.Instance.WoodcuttingSkill / 30); i++)
                {
                    Pickup.Spawn(pos.x, pos.y, pos.z, _itemData.id, 1, homeIn, 0.4f, Pickup.BounceAnimation.Normal, 0.3f);
                }
                Player.Instance.AddEXP(ProfessionType.Exploration, _experience);
            }
        }
    }
}
