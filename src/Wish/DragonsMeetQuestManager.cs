/*
 * While the player holds TheSunDragonsProtection2Quest, spawns a temporary Lucia NPC in
 * DragonsMeet facing west with a fixed line pointing to Elios, and destroys it when this component
 * is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class DragonsMeetQuestManager : MonoBehaviour, IInitializeOnSceneLoad
    {
        private NPCAI lucia;
        
        private void OnDisable()
        {
            if (lucia)
            {
                // The null-conditional skips destruction when NPCManager.Instance returns null.
                SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(lucia);
            }
        }

        public void Initialize()
        {
            SpawnLucia();
        }

        public int Order => 1000;

        private void SpawnLucia()
        {
            // Only the quest's presence in the list is checked, not whether it is complete.
            if (Player.Instance.QuestList.HasQuest("TheSunDragonsProtection2Quest"))
            {
                lucia = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Lucia", new Vector3(421.2083f, 314.0143f, 0f), "", true);
                lucia = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Lucia", new Vector3(116, 87.85802f, 0f), "", true);
                lucia.FacingDirection = Direction.West;
                lucia.Scene = "DragonsMeet";
                lucia.OverrideDialogue(new DialogueNode(){dialogueText = new List<string>(){"Go speak with Elios."}});
            }
        }
    }
}
