/*
 * Armor equip behavior. On equip it spawns a glow prefab under the player's animation layers and
 * names it GlowRingGlow. On unequip it finds that child by the same name and destroys it.
 */
using UnityEngine;

namespace Wish
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "GlowRingEquipFunction", menuName = "ArmorEquipFunction/GlowRingEquipFunction",
        order = 10)]
    public class GlowRingEquipFunction : ArmorEquipFunction
    {
        [SerializeField] private GameObject glowPrefab;

        public override void EquipArmor(Player player)
        {
            var glow = Instantiate(glowPrefab, player.AnimationLayers.transform);
            glow.name = "GlowRingGlow";
            // Places the glow at local z of -3 relative to the animation layers.
            glow.transform.localPosition = new Vector3(0, 0, -3f);
        }

        public override void UnequipArmor(Player player)
        {
            // Transform.Find with a plain name searches direct children only, so the glow must
            // still sit directly under the animation layers.
            Destroy(player.AnimationLayers.transform.Find("GlowRingGlow").gameObject);
        }
    }
}
