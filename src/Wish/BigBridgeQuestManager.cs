/*
 * Blocks the bridge for players without a weapon. A blocker object stays active until the
 * character progress flag ObtainedWeapon is set, and it is refreshed on scene initialization and
 * whenever the player obtains a weapon. StopPlayer, wired to the blocker, pauses the player and
 * walks them back along a set path, then shows a guard line and unpauses them when it closes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Wish
{
    public class BigBridgeQuestManager : MonoBehaviour, IInitializeOnSceneLoad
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

            // Clears the shared pause key so that a StopPlayer sequence cut short by disabling
            // does not leave the player paused.
            Player.Instance.RemovePauseObject("bigbridge");
        }

        public void SpawnGuard()
        {
            stopPlayer.SetActive(!GameSave.Instance.GetProgressBoolCharacter("ObtainedWeapon"));
        }

        public void StopPlayer()
        {
            Player.Instance.AddPauseObject("bigbridge");
            DialogueController.Instance.CancelDialogue();
            DOVirtual.DelayedCall(0.5f, () =>
            {
                Player.Instance.SetFullPath(resetPlayerSpot, 4f, () =>
                {
                    Player.Instance.facingDirection = Direction.East;
                    DialogueController.Instance.SetDefaultBox("Guard");
                    DialogueController.Instance.PushDialogue(new DialogueNode
                    {
                        dialogueText = new List<string>() { "Sorry, you can't go there without a weapon." },
                    }, () =>
                    {
                        Player.Instance.RemovePauseObject("bigbridge");
                    }, true, true);
                });
            });
        }

        public int Order => 80;
    }
}
