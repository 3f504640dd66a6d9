/*
 * A readable shelf decoration. Interacting opens its text in the book panel and, if the player has
 * the linked quest, sets the configured progress key to 1. Ending the interaction closes the panel
 * and, when the linked quest is complete, completes it and starts nextQuestAsset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class BookShelf : Decoration, IInteractable
    {
        public string bookName;
        [TextArea(50, 100)]
        public string text;

        [Header("Quest Stuff")]
        public QuestAsset questAsset;
        public string questProgress;
        public QuestAsset nextQuestAsset;  

        public void Interact(int interactType)
        {
            BookHandler.Instance.ReadBook(text);

            if(questAsset)
            {
                // Quests are looked up by the asset's object name, not its questName field.
                if (Player.Instance.QuestList.HasQuest(questAsset.name)) {
                    Player.Instance.QuestList.GetQuest(questAsset.name).SetProgress(questProgress, 1);
                }
            }
        }

        public void EndInteract(int interactType)
        {
            BookHandler.Instance.CloseBook();

            if (questAsset)
            {
                // nextQuestAsset must be assigned whenever this branch can run, because its name
                // is read here.
                if(Player.Instance.QuestList.HasQuestAndCompletedQuest(questAsset.name))
                {
                    if(questAsset.name == "TheMysteryOfNelvari1Quest")
                    {
                        GameSave.Instance.SetProgressBoolCharacter("ReadNelvariBook", true);
                    }
                    Player.Instance.QuestList.CompleteQuest(questAsset.name);
                    Player.Instance.QuestList.StartQuest(nextQuestAsset.name);
                }

                // For this quest the flag is set on every close, whether or not the quest was just
                // completed.
                if(questAsset.name == "TheMysteryOfNelvari1Quest")
                {
                    GameSave.Instance.SetProgressBoolCharacter("ReadNelvariBook", true);
                }
            }
        }

        public void Target() { }

        public void UnTarget() { }

        public override InteractionInfo InteractionPoint
        {
            get
            {
                // The point sits size.x / 6 world units to the right, then one unit along the 45°
                // view tilt: about 0.707 up and 0.707 toward the camera.
                return new InteractionInfo()
                {
                    transform = transform,
                    interactionPoint = transform.position + new Vector3(size.x / 6f, -0.005f, -0.005f) + new Vector3(0, 1 * Mathf.Cos(Mathf.PI / 4), -1 * Mathf.Cos(Mathf.PI / 4)),
                    interactionText = new List<string>() { "Read " + bookName }
                };
            }
        }
    }
}
