/*
 * Plays a two-part escort cutscene. The player and an NPC named Charon walk side by side, the
 * scene switches to "Sewer", and then the pair walk a second fixed route while a chain of dialogue
 * runs. SceneRoutine builds the companion routes, moves both characters, and pauses on
 * WaitForContinue until a path or scene-change callback calls Continue. A local flag lets the
 * dialogue play during the second walk, and the routine waits for that walk only once the talk
 * ends. Complete advances the quest chain, and both it and OnDisable undo the walk-animation
 * freeze that the routine sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class JourneyToWithergateCutscene3 : Cutscene
    {
        /// <summary>
        /// Starts as the Charon in the first scene; SceneRoutine replaces it with the Sewer's
        /// Charon after the scene change.
        /// </summary>
        [SerializeField] NPCAI charon;
        /// <summary>
        /// Charon's first route is built from this list, and index 0 gives both start positions, so
        /// it needs at least one point.
        /// </summary>
        [SerializeField] List<PathDescription> playerPath;

        private List<PathDescription> charonPath;
        private List<PathDescription> playerPath2;
        private List<PathDescription> charonPath2;

        /// <summary>
        /// Clears the walk-animation freeze if the cutscene is disabled before Complete runs.
        /// </summary>
        private void OnDisable()
        {
            Player.Instance.FreezeWalkAnimations = false;
        }

        public override void Complete()
        {
            base.Complete();

            UIHandler.Instance.ShowAllUI(false);

            Player.Instance.FreezeWalkAnimations = false;

            // Quest 4 starts only when quest 3 is held, so finishing without quest 3 changes no
            // quests.
            if (Player.Instance.QuestList.HasQuest("JourneyToWithergate3Quest"))
            {
                Player.Instance.QuestList.CompleteQuest("JourneyToWithergate3Quest");
                Player.Instance.QuestList.StartQuest("JourneyToWithergate4Quest");
            }
        }

        protected override IEnumerator SceneRoutine()
        {
            // planning
            charonPath = new List<PathDescription>();
            foreach (var i in playerPath)
            {
                // Each Charon point is the player's point shifted 2.25 along x, so a player point
                // (10, 5) gives Charon (12.25, 5), keeping him beside the player.
                charonPath.Add(new PathDescription() { location = i.location + new Vector2(2.25f, 0) });
            }
            // The Sewer routes are fixed, and Charon's points again sit 2.25 to the right:
            // 13.70833 + 2.25 = 15.95833.
            playerPath2 = new List<PathDescription>()
            {
                new PathDescription() { location = new Vector2(13.70833f, 133.4075f) },
                new PathDescription() { location = new Vector2(134.5833f, 133.4075f) },
            };
            charonPath2 = new List<PathDescription>()
            {
                new PathDescription() { location = new Vector2(15.95833f, 133.4075f) },
                new PathDescription() { location = new Vector2(136.8333f, 133.4075f) },
            };

            // stage init
            Player.Instance.transform.position = playerPath[0].location;
            charon.transform.position = charonPath[0].location;

            Player.Instance.FreezeWalkAnimations = true;
            Player.Instance.facingDirection = Direction.East;
            // Both walk at Charon's path speed so the offset holds. Only the player's path resumes
            // the routine, because Charon's path has no callback.
            Player.Instance.SetFullPath(playerPath, charon._pathMoveSpeed, () => { Continue(); });
            charon.SetFullPath(charonPath);

            yield return WaitForContinue();

            // transition to sewer
            ScenePortalManager.Instance.ChangeScene(new Vector2(13.70833f, 133.4075f), "Sewer", null, null, () => { Continue(); foreach (var i in FindObjectsOfType<NPCAI>()) { if (i.NPCName == "Charon" && i != charon) { charon = i; } } });
            yield return WaitForContinue();

            // approach player
            bool arrived = false;
            charon.transform.position = charonPath2[0].location;
            Player.Instance.SetFullPath(playerPath2, charon._pathMoveSpeed, () => { arrived = true; });
            charon.SetFullPath(charonPath2);
            // Moves Charon back along z by Constants.SQRT_TWO after his path is set; x and y stay
            // the same.
            charon.transform.position = new Vector3(charon.transform.position.x, charon.transform.position.y, charon.transform.position.z - Constants.SQRT_TWO);

            // dialogue
            string text = "I cannot recall the last time my services were needed. What do you hope to accomplish in Withergate, traveler?";
            List<(string, UnityEngine.Events.UnityAction)> options = new List<(string, UnityEngine.Events.UnityAction)>()
            {
                ("I need to stop the darkness spreading.", null),
                ("I need to talk to Dynus, the Moon Dragon.", null),
            };
            // The options carry null actions, so either pick leads on the same way.
            yield return DialogueSingle(text, options);

            text = "Ah... Your words are heavy with determination.[]So then, have you finally noticed the sluggish menace creeping out of Withergate? It spreads more each day and brings desolation wherever it goes.";
            options = new List<(string, UnityEngine.Events.UnityAction)>()
            {
                ("What is it, exactly?", null),
                ("Do you know what is causing it?", null),
            };
            yield return DialogueSingle(text, options);

            text = "It is a darkness that will overcome all natural light, and it is the product of powerful, ancient magic. Magic that only a dragon can wield.[]Do you see? If your goal is to stop the darkness, then you must stop the dragon behind it.";
            options = new List<(string, UnityEngine.Events.UnityAction)>()
            {
                ("How do I do that?", null),
            };
            yield return DialogueSingle(text, options);

            text = "The Moon Dragon has an appreciation for offerings, which can work to your advantage. You might win his favor if you appease him with a great tribute.[]Of course, you could just stop him the old fashioned way.";
            options = new List<(string, UnityEngine.Events.UnityAction)>()
            {
                ("The old fashioned way?", null),
            };
            yield return DialogueSingle(text, options);

            text = "Those weapons on your belt speak enough for themselves, adventurer. But challenging the Indomitable Dynus to a duel would end poorly if you approached him now. You look tough, but you'll have to do better than that.[]For now, traveler, we approach our destination.";
            yield return DialogueSingleNoResponse(text, true);

            // wait for arrival
            while (!arrived)
            {
                yield return null;
            }

            // arrive
            yield return DialogueSingleNoResponse("We have arrived. Go forward with strength.", true);

            // stage setup
            Player.Instance.SetPosition(new Vector2(134.5833f, 129.813f));

            // complete
            Complete();
        }
    }
}
