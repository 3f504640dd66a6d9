/*
 * Keeps a guard in the wheat field until the character progress flag "ObtainedWeapon" is set.
 * SpawnGuard shows stopPlayer while that flag is false. It runs at scene load and, while this
 * component is enabled, on each Player.OnObtainedWeapon event. StopPlayer pauses the player under
 * "wheatfield", walks them back along resetPlayerSpot, turns them west, and shows a guard line
 * that lifts the pause when it closes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class WheatFieldQuestManager : MonoBehaviour, IInitializeOnSceneLoad
    {
        [SerializeField] private List<PathDescription> resetPlayerSpot;
        [SerializeField] private GameObject stopPlayer;

        public void Initialize()
        {
            SpawnGuard();
        }

        private void OnEnable()
        {
            Player.OnObtainedWeapon += SpawnGuard;
        }

        private void OnDisable()
        {
            Player.OnObtainedWeapon -= SpawnGuard;
            // Lifts the "wheatfield" pause in case this object is disabled while StopPlayer's
            // sequence is still running.
            Player.Instance.RemovePauseObject("wheatfield");
        }

        public void SpawnGuard()
        {
            stopPlayer.SetActive(!GameSave.Instance.GetProgressBoolCharacter("ObtainedWeapon"));
        }

        public void StopPlayer()
        {
            Player.Instance.AddPauseObject("wheatfield");
            DialogueController.Instance.CancelDialogue();
            DOVirtual.DelayedCall(0.5f, () =>
            {
                Player.Instance.SetFullPath(resetPlayerSpot, 4f, () =>
                {
                    Player.Instance.facingDirection = Direction.West;
                    DialogueController.Instance.SetDefaultBox("Guard");
                    DialogueController.Instance.PushDialogue(new DialogueNode
                    {
                        dialogueText = new List<string> { "Sorry, you can't go there without a weapon." }
                    }, () =>
                    {
                        Player.Instance.RemovePauseObject("wheatfield");
                    }, true, true);
                });
            });
        }

        public int Order => 80;
    }
}
