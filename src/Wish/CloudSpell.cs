/*
 * Casts a cloud spell: a local use checks mana, spends it only when Attack accepts the target, and
 * broadcasts through SpellEvent, while a received use event replays the cast with no mana check.
 * Both paths run the Cast coroutine, which steps the swing animation through charge and cast,
 * spawns the cloud prefab and then clears the Casting flag.
 */
using System.Collections;
using UnityEngine;

namespace Wish
{
    public class CloudSpell : SpellUseItem
    {
        [SerializeField] private Cloud _cloudPrefab;

        public override void UseDown1()
        {
            Vector2 mousePosition = GetOffset();
            // Mana is only deducted after Attack returns true, so a rejected target costs nothing
            // and starts no animation.
            if(Player.Instance.Mana >= manaCost)
                if (Attack(mousePosition))
                {
                    StartCoroutine(Cast(player.facingDirection));
                    Player.Instance.UseMana(manaCost);
                    SpellEvent(mousePosition);
                }
        }

        public override void ReceiveUseEvent(Vector2 mousePosition, byte[] meta)
        {
            Attack(mousePosition);
            // The replayed cast ignores Attack's result and passes false so the spawned cloud
            // knows it is not the local player's.
            StartCoroutine(Cast(player.facingDirection, false));
        }

        private IEnumerator Cast(Direction direction, bool fromLocalPlayer = true)
        {
            Casting = true;
            
            _swingAnimation = SwingAnimation.SpellCharge;
            // Each phase is divided by AttackSpeed, so the whole cast takes 0.85 / AttackSpeed
            // seconds; at speed 2 the phases last 0.15, 0.05 and 0.225 seconds.
            yield return new WaitForSeconds(0.3f / AttackSpeed());
            _swingAnimation = SwingAnimation.SpellCast;
            yield return new WaitForSeconds(0.1f / AttackSpeed());
            
            // The cloud spawns at the caster's position pushed 6 units toward negative z, with no
            // rotation.
            var cloud = Instantiate(_cloudPrefab, transform.position + new Vector3(0f, 0f, -6f), Quaternion.identity);
            cloud.SetCloudPath(direction, fromLocalPlayer);
            
            yield return new WaitForSeconds(0.45f / AttackSpeed());
            _swingAnimation = SwingAnimation.None;
            
            Casting = false;
        }
    }
}
