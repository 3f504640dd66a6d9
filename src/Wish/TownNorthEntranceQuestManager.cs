/*
 * Blocks the town's north entrance until the character progress flag
 * "TheSunDragonsProtection8Quest" is set. Initialize enables the stopPlayer object only while that
 * flag is false. StopPlayer pauses the player under the key "town", walks them back along
 * resetPlayerSpot, turns them north, and shows a guard line whose close callback lifts the pause.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class TownNorthEntranceQuestManager : MonoBehaviour, IInitializeOnSceneLoad
    {
        [SerializeField] private GameObject stopPlayer;
        [SerializeField] private List<PathDescription> resetPlayerSpot;

        public void Initialize()
        {
            SpawnNorthGuards();
        }

        public int Order => 80;

        public void SpawnNorthGuards()
        {
            stopPlayer.SetActive(!GameSave.Instance.GetProgressBoolCharacter("TheSunDragonsProtection8Quest"));
        }
        
        public void StopPlayer()
        {
            // The pause key "town" must match the one removed in the dialogue callback, or the
            // player stays paused.
            Player.Instance.AddPauseObject("town");
            DialogueController.Instance.CancelDialogue();
            DOVirtual.DelayedCall(0.5f, () =>
            {
                Player.Instance.SetFullPath(resetPlayerSpot, 4f, () =>
                {
                    Player.Instance.facingDirection = Direction.North;
                    DialogueController.Instance.SetDefaultBox("Guard");
                    DialogueController.Instance.PushDialogue(new DialogueNode
                    {
                        dialogueText = new List<string> { "Sorry, you can't go there right now." }
                    }, () =>
                    {
                        Player.Instance.RemovePauseObject("town");
                    }, true, true);
                });
            });
        }
    }
}
