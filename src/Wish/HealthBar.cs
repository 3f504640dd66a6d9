/*
 * Each LateUpdate eases the health and mana fill bars toward the player's current percentages and
 * shows whole-number current/max text, doing nothing while there is no Player instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace Wish {
    public class HealthBar : MonoBehaviour {
        [SerializeField] private Image healthBarFill = null;
        [SerializeField] private TextMeshProUGUI healthBarTMP = null;
        [SerializeField] private Image manaBarFill = null;
        [SerializeField] private TextMeshProUGUI manaBarTMP = null;

        void LateUpdate() {
            if (!Player.Instance) return;

            // Health
            healthBarFill.fillAmount = Mathf.Lerp(healthBarFill.fillAmount, Player.Instance.HealthPercentage, Time.deltaTime * 4f);
            // The casts truncate, so 49.9 health shows as 49.
            healthBarTMP.text = ((int)Player.Instance.Health) + "/" + (int)Player.Instance.MaxHealth;

            // Mana
            manaBarFill.fillAmount = Mathf.Lerp(manaBarFill.fillAmount, Player.Instance.ManaPercentage, Time.deltaTime * 4f);
            manaBarTMP.text = ((int)Player.Instance.Mana) + "/" + (int)Player.Instance.MaxMana;
        }
    }
}
