/*
 * Holds public references to the image, name, price and amount texts and buy button of one
 * purchasable item entry.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Wish
{
    public class BuyableItem : MonoBehaviour
    {
        public ItemImage itemImage;
        public TextMeshProUGUI itemNameTMP;
        public TextMeshProUGUI priceTMP;
        public TextMeshProUGUI amountTMP;
        public UnityEngine.UI.Button buyButton;
    }
}
