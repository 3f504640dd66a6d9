/*
 * Plays the scene where the Demon King lets the player pass, and moves the quest line from
 * "ConfrontingDynus3Quest" to "ConfrontingDynus4Quest". SceneRoutine spawns temporary Xyla and
 * Darius NPCs and walks the player in. It then runs the cinematic camera at the player's current
 * zoom and shows one dialogue. After that it triggers a Demon King animation, hands the camera
 * back and waits for a screen fade before completing. The temporary NPCs are destroyed both in
 * Complete and in OnDisable, so they are removed whether the scene finishes or is left early.
 */
using Coffee.UIEffects;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class ConfrontingDynusCutscene5 : Cutscene
    {
        [SerializeField]
        private CinematicCamera cinCamera;
        
        [SerializeField]
        private List<PathDescription> _playerPath;
        
        [SerializeField]
        private NPCAI demonKing;

        [SerializeField]
        private NPCAI xyla;
        
        [SerializeField]
        private NPCAI darius;

        /// <summary>
        /// Removes the temporary NPCs if the cutscene object is disabled before Complete runs. The
        /// `?.` skips the call when NPCManager is gone, for example during teardown.
        /// </summary>
        private void OnDisable()
        {
            if (xyla)
            {
                SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(this.xyla);
            }
            if (darius)
            {
                SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(this.darius);
            }
        }

        /// <summary>
        /// Quest changes happen only here, so an interrupted cutscene leaves
        /// "ConfrontingDynus3Quest" active.
        /// </summary>
        public override void Complete()
        {
            base.Complete();
            Player.Instance.QuestList.CompleteQuest("ConfrontingDynus3Quest");
            Player.Instance.QuestList.StartQuest("ConfrontingDynus4Quest");

            UIHandler.Instance.ShowAllUI();

            if (xyla)
            {
                SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(this.xyla);
            }
            if (darius)
            {
                SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(this.darius);
            }
        }

        protected override IEnumerator SceneRoutine()
        {
            // Both NPCs are created at the fixed point (-100, 0, 0) and are held in the serialized
            // fields, which cleanup later checks.
            this.xyla = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Xyla", new Vector3(-100, 0, 0), "", true);
            this.darius = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Darius", new Vector3(-100, 0, 0), "", true);

            Player.Instance.SetFullPath(this._playerPath, 4f, () =>
            {
                Player.Instance.facingDirection = Direction.North;
            });

            
            // Setting every camera spot to the player's current orthographic size keeps the
            // cinematic from changing zoom.
            foreach (var c in this.cinCamera.cameraSpots)
            {
                c.zoom = Player.Instance.Camera.orthographicSize;
            }

            cinCamera.gameObject.SetActive(true);
            // No completion callback is passed here. The routine waits a fixed 4 s instead, while
            // the player path and the camera run on their own.
            cinCamera.CameraRoutine();

            yield return new WaitForSeconds(4f);

            #region Dialogue

            DialogueController.Instance.SetDefaultBox("King Minos");

            yield return DialogueSingleNoResponse("You've returned, eh? I thought maybe the forest would eat you alive. It looks like you've got some tricks up your sleeve - not a bad quality for a citizen of Withergate![]You have all ten crystals? Very good. A deal is a deal, newcomer. You may pass into Dynus's chambers. Head through the altar room to find the Moon Dragon... and good luck.");

            #endregion

            // Plays the animation at index 2 of the Demon King's AIAnimationTester, so that list
            // needs at least three entries.
            demonKing.GetComponent<AIAnimationTester>().animations[2].Test();

            cinCamera.gameObject.SetActive(false);

            // Hands the camera back starting from the cinematic camera's final position, over 2.5
            // s.
            Player.Instance.ResetPlayerCamera(cinCamera.transform.position, 2.5f);

            // The fade callback calls Continue, so Complete runs only after the fade reports back.
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60f, () =>
            {
                Continue();
            }, null);

            yield return WaitForContinue();

            Complete();
        }
    }

}
