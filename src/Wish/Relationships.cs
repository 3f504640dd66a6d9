/*
 * Builds and refreshes one RelationshipPanel per NPC in the saved relationship data. Before
 * drawing, any romanceable NPC the character has talked to but who has no entry is added with a
 * score of 0. Panels are cached by NPC name and reused, so each refresh updates text, hearts and
 * status in place. OnEnable destroys them all and rebuilds, and Update refreshes every 30 frames
 * while shown. Entries whose NPC is unknown, not romanceable or has no portrait are skipped.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using QFSW.QC;

namespace Wish
{
    public class Relationships : SerializedMonoBehaviour
    {
        [SerializeField]
        private RelationshipPanel relationshipPanelPrefab;
        [SerializeField]
        private Transform panel;
        [SerializeField]
        private Sprite marriedIcon;
        [SerializeField]
        private Sprite datingIcon;

        /// <summary>
        /// Keyed by NPC name. It must be cleared whenever the panel children are destroyed, or
        /// cached entries would point at destroyed objects.
        /// </summary>
        private Dictionary<string, RelationshipPanel> relationshipPanels = new Dictionary<string, RelationshipPanel>();

        private void OnEnable()
        {
            // Destroy takes effect at the end of the frame, so the rebuilt panels sit beside the
            // old ones until then.
            foreach(Transform relationshipPanel in panel){
                Destroy(relationshipPanel.gameObject);
            }
            relationshipPanels.Clear();
            SetupRelationshipPanel();
        }

        void Update()
        {
            // Refreshing on every 30th frame rather than every frame still keeps gift, dating and
            // marriage changes current while costing less.
            if (isActiveAndEnabled && Time.frameCount % 30 == 0)
            {
                SetupRelationshipPanel();
            }
        }

        void SetupRelationshipPanel()
        {
            foreach(KeyValuePair<string, NPCAI> npc in SingletonBehaviour<NPCManager>.Instance._npcs)
            {
                // Creating the entry here is what makes a newly met romanceable NPC appear; it
                // writes to the save data, not only to the UI.
                if(npc.Value.Romanceable && !SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Relationships.ContainsKey(npc.Key) && SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter("TalkedTo" + npc.Key))
                {
                    SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Relationships[npc.Key] = 0;
                }
            }

            foreach(KeyValuePair<string, float> relationship in SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Relationships)
            {
                var name = relationship.Key;
                if(SingletonBehaviour<NPCManager>.Instance.GetNPC(name) == null)
                    continue;
                if(!SingletonBehaviour<NPCManager>.Instance.GetNPC(name).Romanceable)
                    continue;
                if (!SingletonBehaviour<NPCManager>.Instance.npcImages.TryGetValue(name, out Sprite portrait))
                    continue;

                RelationshipPanel rp;
                // Reuse keeps one panel per name across refreshes, so a panel is instantiated only
                // the first time a name appears.
                if(relationshipPanels.TryGetValue(name, out var val))
                {
                    rp = val;
                }
                else
                {
                    rp = Instantiate(relationshipPanelPrefab, panel);
                    relationshipPanels[name] = rp;
                }


                rp.npcImage.sprite = portrait;
                rp.npcImage.SetNativeSize();
                rp.npcNameTMP.text = name;
                
                var npc = SingletonBehaviour<NPCManager>.Instance.GetNPC(name);
                rp.npcTitleTMP.text = npc.title;


                var karma = relationship.Value;

                bool dating = SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter("Dating" + name);
                bool married = SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter("MarriedTo" + name);

                for (int i = 0; i < rp.hearts.Count; i++)
                {
                    Slider heart = rp.hearts[i];
                    // Each heart stands for 5 points: with karma 27, heart 0 gets 5.4, heart 5
                    // gets 0.4 and heart 6 gets -0.6, each clamped to the slider's own range.
                    heart.value = (karma / 5.0f) - i;

                    // Child 1 of a heart is hidden on every heart when married, shown from index
                    // 15 on when dating, and shown from index 10 on otherwise.
                    if(married)
                    {
                        heart.transform.GetChild(1).gameObject.SetActive(false);
                    }
                    else if(dating)
                    {
                        heart.transform.GetChild(1).gameObject.SetActive(i >= 15);
                    }
                    else
                    {
                        heart.transform.GetChild(1).gameObject.SetActive(i >= 10);
                    }
                }

                rp.SetGifted(npc.gaveGiftForDay);
                rp.SetGaveKeepsake(SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter(name + "Keepsake"), GetKeepsakeImage(name));
                
                // At most one of the married and dating icons is shown, with married taking
                // priority; the image is hidden when neither applies.
                if(married)
                {
                    rp.marriedImage.gameObject.SetActive(true);
                    rp.marriedImage.sprite = marriedIcon;
                    rp.marriedImage.GetComponent<Popup>().text = "You are married to " + name;
                }
                else if(dating)
                {
                    rp.marriedImage.gameObject.SetActive(true);
                    rp.marriedImage.sprite = datingIcon;
                    rp.marriedImage.GetComponent<Popup>().text = "You are dating " + name;
                }
                else
                {
                    rp.marriedImage.gameObject.SetActive(false);
                }
            }
        }

        private Sprite GetKeepsakeImage(string npcName)
        {
            // Each name maps to a fixed item whose icon serves as the keepsake picture; any other
            // name returns null.
            switch (npcName)
            {
                case "Anne":
                    return ItemDatabase.GetItemData(6205).icon;
                case "Lynn":
                    return ItemDatabase.GetItemData(6204).icon;
                case "Donovan":
                    return ItemDatabase.GetItemData(6206).icon;
                case "Vaan":
                    return ItemDatabase.GetItemData(6207).icon;
                case "Xyla":
                    return ItemDatabase.GetItemData(6208).icon;
                case "Nathaniel":
                    return ItemDatabase.GetItemData(6209).icon;
                case "Jun":
                    return ItemDatabase.GetItemData(6210).icon;
                case "Liam":
                    return ItemDatabase.GetItemData(6211).icon;
                case "Catherine":
                    return ItemDatabase.GetItemData(6212).icon;
                case "Claude":
                    return ItemDatabase.GetItemData(6213).icon;
                case "Kitty":
                    return ItemDatabase.GetItemData(6214).icon;
                case "Wornhardt":
                    return ItemDatabase.GetItemData(6215).icon;
                case "Darius":
                    return ItemDatabase.GetItemData(6216).icon;
                case "Lucia":
                    return ItemDatabase.GetItemData(6217).icon;
                case "Iris":
                    return ItemDatabase.GetItemData(2224).icon;
            }
            return null;
        }
    }
}
