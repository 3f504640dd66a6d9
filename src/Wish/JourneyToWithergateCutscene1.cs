/*
 * Plays the arrival shot for the Withergate journey. Initialize moves the quest from
 * "JourneyToWithergate1Quest" to "JourneyToWithergate2Quest" when the first is held. SceneRoutine
 * hides the UI and starts the cinematic camera from the player's current view. It waits for the
 * camera's callback, then returns the camera to the player and shows the UI again in Complete.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System.Collections.Generic;

namespace Wish
{
    public class JourneyToWithergateCutscene1 : Cutscene
    {
        [SerializeField]
        private CinematicCamera cinCamera;

        /// <summary>
        /// The quest swap runs at initialization rather than at Complete, so it happens even if the
        /// scene is cut short.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            if (Player.Instance.QuestList.HasQuest("JourneyToWithergate1Quest"))
            {
                Player.Instance.QuestList.CompleteQuest("JourneyToWithergate1Quest");
                Player.Instance.QuestList.StartQuest("JourneyToWithergate2Quest");
            }
        }

        public override void Complete()
        {
            base.Complete();
            UIHandler.Instance.ShowAllUI();
        }

        protected override IEnumerator SceneRoutine()
        {
            UIHandler.Instance.HideAllUI(false, true);
            
            yield return new WaitForSeconds(1f);

            // Spot 0 is moved to the player camera's position with zoom 7.5, so the pan starts
            // from where the player is looking.
            cinCamera.cameraSpots[0].location = Player.Instance.CameraController.transform.position;
            cinCamera.cameraSpots[0].zoom = 7.5f;

            cinCamera.gameObject.SetActive(true);
            cinCamera.CameraRoutine(Continue);

            yield return WaitForContinue();


            yield return new WaitForSeconds(2.5f);
            cinCamera.gameObject.SetActive(false);

            Player.Instance.ResetPlayerCamera(cinCamera.transform.position, 4f);

            // Waits out the 4 s camera return, less 0.5 s, before restoring the UI.
            yield return new WaitForSeconds(3.5f);

            Complete();
        }
    }
}
