/*
 * Fires projectiles from an attacker toward a target. SpawnProjectile subtracts each side's local
 * z from its y, divides y by √2 and takes the angle between the two points. It then launches a
 * projectile half a unit ahead along that angle and destroys it after 4 seconds.
 */
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity;
using DG.Tweening;
using UnityEngine;

namespace Wish {
    public class ProjectileManager : SingletonBehaviour<ProjectileManager> {
        [SerializeField] private Projectile bananaPrefab;
        [SerializeField] private float bananaSpeed;
        [SerializeField] private Projectile thorn;
        [SerializeField] private float thornSpeed;

        public void SpawnProjectile(Projectile projectile, float speed, Entity attacker, Entity target,
            float angleOffset = 0f) {
            if (!attacker || !target) return;
            Vector2 location = target.transform.position + new Vector3(0f, -target.Graphics.localPosition.z);
            location.y /= Constants.SQRT_TWO;

            Vector2 attackerLocation = attacker.transform.position + new Vector3(0f, -attacker.transform.localPosition.z);
            attackerLocation.y /= Constants.SQRT_TWO;
            float direction = Utilities.DirectionFrom(location, attackerLocation);

            Projectile proj = Instantiate(projectile, attacker.transform.position, Quaternion.identity);
            proj.transform.localScale = new Vector3(1f, Constants.SQRT_TWO, 1f);
            proj.transform.GetChild(0)
                .rotation = Quaternion.Euler(0f, 0f, direction + angleOffset);
            Vector3 moveMent = new Vector2(speed * Mathf.Cos(direction * Mathf.Deg2Rad),
                speed * Mathf.Sin(direction * Mathf.Deg2Rad));
            proj.transform.position += moveMent.normalized / 2f;
            proj.GetComponent<Rigidbody2D>()
                .velocity = moveMent;
            Destroy(proj.gameObject, 4f);
        }

        public void SpawnBanana(Entity attacker, Entity target) {
            SpawnProjectile(bananaPrefab, bananaSpeed, attacker, target);
        }

        public void SpawnThorn(Entity attacker, Entity target) {
            SpawnProjectile(thorn, thornSpeed, attacker, target, -1f);
            // Thorns fire twice: first with the sprite tilted by -1°, then again 0.12 s later. The
            // second shot is aimed anew at wherever the target is then, and is skipped if either
            // entity is gone.
            DOVirtual.DelayedCall(0.12f, () => { SpawnProjectile(thorn, thornSpeed, attacker, target); });
        }
    }
}
