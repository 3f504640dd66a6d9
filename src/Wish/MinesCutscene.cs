/*
 * Plays a short mines tutorial. A black fade covers the switch to a cinematic camera, and a
 * dialogue about floors and keys plays while the camera runs. A second fade then hands the view
 * back to the player camera before Complete. Each step signals through Continue, and the routine
 * waits on it, so the steps run strictly in order.
 */
using System.Collections;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class MinesCutscene : Cutscene
    {
        [SerializeField] private CinematicCamera cineCamera;
        private PathDescription endLocation;

        /// <summary>
        /// The cinematic camera starts hidden, so it shows only once the routine turns it on.
        /// </summary>
        void OnEnable()
        {
            cineCamera.gameObject.SetActive( false );
        }

        public override void Complete()
        {
            base.Complete();
            cineCamera.gameObject.SetActive( false );
            UIHandler.Instance.ShowAllUI( false );
        }

        protected override IEnumerator SceneRoutine()
        {
            ScenePortalManager.Instance.ScreenFadeInOut( Color.black, 60, Continue );
            yield return WaitForContinue();

            cineCamera.gameObject.SetActive( true );
            // Continue is the camera routine's callback, and the wait after the dialogue blocks
            // until the next Continue arrives.
            cineCamera.CameraRoutine( Continue );

            string kind1 = ItemDatabase.GetItemData( 1250 ).FormattedName;
            string kind2 = ItemDatabase.GetItemData( 1251 ).FormattedName;

            DialogueController.Instance.SetDefaultBox("");
            yield return DialogueSingleNoResponse
                ($"There are many kinds of rocks, ores, and gems in the mines that become more valuable as you dig deeper.[]" +
                 $"A <color=#39CCFF>rusty key</color> hidden on this floor will unlock the next floor temporarily.[]" +
                 $"You may craft a key at an anvil to unlock the next floor permanently. This floor requires a <color=#39CCFF>copper key</color>.", true);

            yield return WaitForContinue();

            ScenePortalManager.Instance.ScreenFadeInOut( Color.black, 60, Continue );
            yield return WaitForContinue();

            cineCamera.gameObject.SetActive(false);
            Player.Instance.ResetPlayerCamera(cineCamera.transform.position, 2.5f);

            Complete();
        }
    }
}
