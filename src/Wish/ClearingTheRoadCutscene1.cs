/*
 * Plays a scripted scene in which two guards and a temporary NPC spawned as "Nathaniel" react to
 * the hungry monster, or jumps straight to its end state if the monster's world progress flag is
 * already set. Initialize finds the monster, refreshes its fullness and calls Complete when the
 * flag is on. SceneRoutine moves the guards to their path starts, spawns the temporary NPC, walks
 * the player in, and runs the camera and dialogue, pausing on Continue between steps. Complete and
 * OnEnable both leave the guards at their path ends facing south, and Complete and OnDisable
 * destroy the temporary NPC.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class ClearingTheRoadCutscene1 : Cutscene
    {
        [SerializeField] CinematicCamera cinCamera;
        [SerializeField] private List<PathDescription> _playerPath;
        [SerializeField] private List<PathDescription> guard1Path;
        [SerializeField] private List<PathDescription> guard2Path;
        [SerializeField] private List<PathDescription> nathanielPath1;
        [SerializeField] private List<PathDescription> nathanielPath2;
        [SerializeField] private NPCAI guard1;
        [SerializeField] private NPCAI guard2;
        [SerializeField] private NPCAI nathaniel;
        /// <summary>
        /// Holds the NPC created in SceneRoutine and stays null until then; the serialized
        /// nathaniel object only supplies the spawn position and stays hidden.
        /// </summary>
        NPCAI nathanielAI;
        HungryMonster hungryMonster;

        private void OnEnable()
        {
            // Guards start at the last point of their paths facing south, the same pose Complete
            // leaves them in, so the scene looks finished until SceneRoutine moves them to the
            // first points.
            guard1.transform.position = guard1Path[guard1Path.Count - 1].location;
            guard2.transform.position = guard2Path[guard2Path.Count - 1].location;
            guard1.FacingDirection = Direction.South;
            guard2.FacingDirection = Direction.South;
            //Make nathaniel not visible
            nathaniel.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            // Unity's bool conversion is false for a destroyed object too, so disabling after
            // Complete has already destroyed the NPC skips a second destroy request.
            if(nathanielAI)
            {
                SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(nathanielAI);
            }
        }

        public override void Initialize()
        {
            // Passing true includes inactive monsters, so a monster already deactivated by
            // MonsterFull is still found. The loop keeps overwriting, so if several monsters
            // outside "Pre-Placed" exist, the last one returned wins.
            foreach(HungryMonster monster in GameManager.DecorationContainer.GetComponentsInChildren<HungryMonster>(true))
            {
                if (!monster.transform.parent.name.Equals("Pre-Placed"))
                {
                    hungryMonster = monster;
                }
            }

            if (hungryMonster)
            {
                // UpdateFullness can set the progress flag itself when every selling slot is full,
                // so the check below reads the refreshed value.
                hungryMonster?.UpdateFullness();
                if (SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld(hungryMonster.progressTokenWhenFull.progressID))
                {
                    // Complete runs before base.Initialize, so the guards are already in their end
                    // pose when the base setup runs.
                    Complete();
                }
            }

            base.Initialize();
        }

        public override void Complete()
        {
            base.Complete();
            // Repeated here because SceneRoutine moves the guards to their path starts, and they
            // must end up back where OnEnable put them.
            guard1.transform.position = guard1Path[guard1Path.Count - 1].location;
            guard2.transform.position = guard2Path[guard2Path.Count - 1].location;
            guard1.FacingDirection = Direction.South;
            guard2.FacingDirection = Direction.South;
            if (nathanielAI)
            {
                SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(nathanielAI);
            }
            // Restores the UI that SceneRoutine hid at its start.
            UIHandler.Instance.ShowAllUI(false);
        }

        protected override IEnumerator SceneRoutine()
        {
            UIHandler.Instance.HideAllUI(false, true);
            guard1.transform.position = guard1Path[0].location;
            guard2.transform.position = guard2Path[0].location;
            nathaniel.transform.position = nathanielPath1[0].location;
            
            // The NPC is created at the first point of nathanielPath1, which was just copied into
            // the hidden scene object's position.
            nathanielAI = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Nathaniel", nathaniel.transform.position, "", true);
            guard1.FacingDirection = Direction.South;
            guard2.FacingDirection = Direction.South;
            nathanielAI.FacingDirection = Direction.North;

            Player.Instance.SetFullPath(_playerPath, 5f, () => { Player.Instance.facingDirection = Direction.North; } );
            yield return new WaitForSeconds(1f);
            // The first camera spot is set to the player camera's current position at zoom 7.5, so
            // the cinematic starts from where the view already is.
            cinCamera.cameraSpots[0].location = Player.Instance.CameraController.transform.position;
            cinCamera.cameraSpots[0].zoom = 7.5f;
            cinCamera.gameObject.SetActive(true);
            cinCamera.CameraRoutine(null);
            yield return new WaitForSeconds(2f);
            DialogueController.Instance.ResetDialogue();
            DialogueController.Instance.SetDefaultBox("Guard");
            DialogueController.Instance.PushDialogue(new DialogueNode() { dialogueText = new List<string>()
            { "Sir! What should we do about this big ugly thing?" } }, Continue);
            // Each dialogue passes Continue as its callback, so WaitForContinue holds the routine
            // until the player dismisses that line.
            yield return WaitForContinue();

            DialogueController.Instance.SetDialogueBustVisuals(nathanielAI.Bust, nathanielAI._bustOffset, nathanielAI.NPCName);
            DialogueController.Instance.PushDialogue(new DialogueNode() { dialogueText = new List<string>()
            { "It doesn't seem to be an immediate threat. Better to be safe than sorry though. Keep an eye on it while I make a report." } }, Continue);
            yield return WaitForContinue();

            DialogueController.Instance.SetDefaultBox("Guards");
            DialogueController.Instance.PushDialogue(new DialogueNode() { dialogueText = new List<string>()
            { "Yes, sir!" } }, Continue);
            yield return WaitForContinue();

            cinCamera.gameObject.SetActive(false);
            Player.Instance.ResetPlayerCamera(cinCamera.transform.position, 4f);
            nathanielAI.SetFullPath(nathanielPath1, Continue, 0f);
            nathanielAI._moveSpeedMultiplier = 1.3f;
            yield return new WaitForSeconds(1.75f);
            guard1.SetFullPath(guard1Path, () => { guard1.FacingDirection = Direction.South; }, 0f);
            guard2.SetFullPath(guard2Path, () => { guard2.FacingDirection = Direction.South; }, 0f);
            yield return WaitForContinue();
            nathanielAI.FacingDirection = Direction.West;
            yield return new WaitForSeconds(.7f);
            Player.Instance.facingDirection = Direction.East;

            DialogueController.Instance.SetDialogueBustVisuals(nathanielAI.Bust, nathanielAI._bustOffset, nathanielAI.NPCName);
            DialogueController.Instance.PushDialogue(new DialogueNode() { dialogueText = new List<string>()
            { "XX! Be careful, there's a large monster blocking the road north. It's asleep right now, but who knows what it will do when it wakes up." } }, Continue);
            yield return WaitForContinue();
            yield return new WaitForSeconds(.3f);
            // Continue fires when Nathaniel finishes nathanielPath2, and then Complete destroys
            // him.
            nathanielAI.SetFullPath(nathanielPath2, Continue, 0f);
            yield return WaitForContinue();
            Complete();
        }
    }
}
