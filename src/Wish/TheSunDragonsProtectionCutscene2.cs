/*
 * Runs the dragon's briefing after the player walks a set path. A cinematic camera starts from the
 * player camera's view, a long monologue plays, quest 5 completes and quest 6 starts, and control
 * returns to the player camera. Complete then spawns a temporary Roza who offers a trip back to
 * Town9. The roza field keeps her so OnDisable can remove her.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class TheSunDragonsProtectionCutscene2 : Cutscene
    {
        [SerializeField] private CinematicCamera cinCamera;
        [SerializeField] private List<PathDescription> _playerPath;
        private NPCAI roza;
        public override void Complete()
        {
            base.Complete();
            UIHandler.Instance.ShowAllUI(false);
            // Roza appears only once the scene completes, at a fixed position facing west.
            roza = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Roza", new Vector3(116, 87.85802f));
            roza.FacingDirection = Direction.West;
            roza.OverrideDialogue(new DialogueNode() {dialogueText = new List<string> {
                    "Are you ready to head back?"
                },
                responses = new Dictionary<int, Response>
                {
                    { 1, new Response() { responseText = new StringFunction(() => "I'm ready to go."), action = () => { SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector3(421.2083f, 312.0143f, 0), "Town9", null, () => { 
                        // Runs as the callback of the Town9 scene change; choosing to stay only
                        // cancels the dialogue and leaves Roza in place.
                        Player.Instance.facingDirection = Direction.South; 
                        SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(roza); 
                    }); } } },
                    { 2, new Response() { responseText = new StringFunction(() => "I'd rather stay."), action = () => { DialogueController.Instance.CancelDialogue(); } } }
                } });
        }

        void OnDisable()
        {
            if ( roza ) // hacky way to prevent disable before enable error
                SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(roza);
        }

        protected override IEnumerator SceneRoutine()
        {
            UIHandler.Instance.HideAllUI(false, true);
            // The walk is not awaited; the routine moves on after one second while the player may
            // still be walking, and the player faces north when the path ends.
            Player.Instance.SetFullPath(_playerPath, 5, () =>  Player.Instance.facingDirection = Direction.North);
            yield return new WaitForSeconds(1f);
            // The first camera spot is set to the current player camera position at zoom 11.25, so
            // the cinematic path begins where the player camera is.
            cinCamera.cameraSpots[0].location = Player.Instance.CameraController.transform.position;
            cinCamera.cameraSpots[0].zoom = 11.25f;
            cinCamera.gameObject.SetActive(true);
            // No callback is passed, so nothing waits on the camera; the fixed two-second wait
            // sets the pacing instead.
            cinCamera.CameraRoutine();
            yield return new WaitForSeconds(2f);

            DialogueController.Instance.ResetDialogue();
            DialogueController.Instance.SetDefaultBox("");

            DialogueController.Instance.PushDialogue( new DialogueNode()
            {

                dialogueText = new List<string> {
                    $"It gladdens me to see you coming into your strength, XX. Now I ask you to use your power for the good of Sun Haven.[]" + 
                    $"An unfamiliar energy has emerged in recent days - a dark energy. I believe it to be spreading in our world, but I know not where.[]" + 
                    $"XX, I need to confer with my kin, the other guardian dragons in this region. It is imperative that I seek their knowledge about this darkness. At the very least, I will warn them to stay vigilant.[]" + 
                    $"Still, I must not leave Sun Haven unguarded. I will lay a safeguard spell over the town to offer some protection while I am gone.[]" +
                    $"For this, XX, I ask your help.[]" + 
                    $"Delve into the forest East of Sun Haven and find a crystal called Glorite. Glorite grows abundantly there, but I need only one.[]" + 
                    $"It is crucial that you not take more than one crystal, XX. The livelihood of the forest animals depends on those crystals.[]" + 
                    $"XX, return with the crystal promptly so I may begin my journey."
                }
            }, Continue, true);
            yield return WaitForContinue();

            // Completion is handed Continue, so quest 6 starts only after quest 5's completion
            // calls back.
            Player.Instance.QuestList.CompleteQuest("TheSunDragonsProtection5Quest", Continue);
            yield return WaitForContinue();
            Player.Instance.QuestList.StartQuest("TheSunDragonsProtection6Quest");
            cinCamera.gameObject.SetActive(false);
            // The player camera is reset from the cinematic camera's position before Complete
            // spawns Roza.
            Player.Instance.ResetPlayerCamera(cinCamera.transform.position, 2.5f);
            Complete();
        }
    }
}
