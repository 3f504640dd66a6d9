/*
 * One row of the relationships screen: portrait, name, title, heart sliders and status images. Its
 * setters switch the gifted and talked-to checkboxes between the on and off sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using TMPro;
using QFSW.QC;
using Utilities = Wish.Utilities;

namespace Wish
{
    public class RelationshipPanel : MonoBehaviour
    {
        public Image npcImage;
        public TextMeshProUGUI npcNameTMP;
        public TextMeshProUGUI npcTitleTMP;

        public List<Slider> hearts;

        public Image giftedImage;
        public Image talkedToImage;
        public Image keepsakeImage;

        public Sprite checkBoxOn;
        public Sprite checkBoxOff;
        public Image marriedImage;

        public void SetGifted(bool gifted)
        {
            giftedImage.sprite = gifted ? checkBoxOn : checkBoxOff;
        }

        public void SetTalkedTo(bool talkedTo)
        {
            talkedToImage.sprite = talkedTo ? checkBoxOn : checkBoxOff;
        }

        /// <summary>
        /// The keepsake icon is always set; it is drawn opaque when the keepsake was given and at
        /// 40% alpha otherwise.
        /// </summary>
        public void SetGaveKeepsake(bool gaveKeepsake, Sprite keepsakeIcon)
        {
            keepsakeImage.sprite = keepsakeIcon;
            if (gaveKeepsake)
            {
                keepsakeImage.color = Color.white;
            }
            else
            {
                keepsakeImage.color = new Color(1, 1, 1, 0.4f);
            }
        }
    }
}
