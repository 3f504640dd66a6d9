/*
 * Copies the current world's coins, tickets and orbs into three text labels during LateUpdate each
 * frame, so the labels show any change made earlier in that frame.
 */
using System.Numerics;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using QFSW.QC;

namespace Wish
{
    public class ShopMoneyUI : MonoBehaviour
    {
        public TextMeshProUGUI coinsTMP;
        public TextMeshProUGUI ticketsTMP;
        public TextMeshProUGUI orbsTMP;

        void LateUpdate()
        {
            coinsTMP.text = SingletonBehaviour<GameSave>.Instance.CurrentWorld.coins.ToString();
            ticketsTMP.text = SingletonBehaviour<GameSave>.Instance.CurrentWorld.tickets.ToString();
            orbsTMP.text = SingletonBehaviour<GameSave>.Instance.CurrentWorld.orbs.ToString();
        }
    }
}
