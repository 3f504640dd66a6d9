/*
 * Plays the game's opening story sequence when a world finishes loading. A coroutine spawns Lynn
 * as a temporary NPC beside the player on a train and runs a conversation with branching replies.
 * A wish choice in that conversation grants one of four items. The coroutine then changes scene to
 * a station, spawns Lucia and Nathaniel and plays their introductions. Each step pushes a dialogue
 * node or starts a scene change with Continue as its callback, then yields on WaitForContinue, so
 * the script advances only when that callback has fired. At the end, a second scene change removes
 * all three NPCs and Complete restores the UI and sets the intro progress flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Wish
{
    public class TrainIntroCutscene : Cutscene
    {
        /// <summary>
        /// Only the location of these two is read: Lynn's spawn spot on the train and the player's
        /// starting position.
        /// </summary>
        [SerializeField] private PathDescription lynnPath;
        [SerializeField] private PathDescription playerPath;

        /// <summary>
        /// Element 0 of each of these four lists is read for the station scene change or a spawn,
        /// so each list needs at least one entry or indexing throws. lynnPath2 and nathanielPath
        /// are also passed whole to SetFullPath as walking routes.
        /// </summary>
        [SerializeField] private List<PathDescription> playerPath2;
        [SerializeField] private List<PathDescription> lynnPath2;

        [SerializeField] private List<PathDescription> luciaPath;
        [SerializeField] private List<PathDescription> nathanielPath;

        /// <summary>
        /// The station scene-change callback overwrites lynn with a new instance, so after that it
        /// no longer refers to the train Lynn.
        /// </summary>
        private NPCAI lynn;
        private NPCAI lucia;
        private NPCAI nathaniel;


        /// <summary>
        /// Every world load raised while this component is enabled calls the base class's Begin.
        /// </summary>
        private void OnEnable()
        {
            ScenePortalManager.onLoadedWorld += Begin;
        }

        /// <summary>
        /// Unsubscribing keeps a disabled cutscene from starting on later loads. The ?. skips
        /// cleanup when no NPCManager instance exists.
        /// </summary>
        private void OnDisable()
        {
            ScenePortalManager.onLoadedWorld -= Begin;

            // Unity's bool conversion is false for both a null and a destroyed object, so this
            // cleanup runs only for a live Lynn.
            if (lynn)
            {
                SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(lynn);
            }
        }

        /// <summary>
        /// Runs as the routine's last step. It closes any open dialogue, shows the UI hidden at the
        /// start of SceneRoutine, and sets four progress flags to true.
        /// </summary>
        public override void Complete()
        {
            base.Complete();
            DialogueController.Instance.CancelDialogue();

            UIHandler.Instance.ShowAllUI(true);

            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("TalkedToLucia", true);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("TalkedToNathaniel", true);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("TalkedToLynn", true);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("intro", true);
        }

        protected override IEnumerator SceneRoutine()
        {
            // Lynn is spawned first because the lines below read her facing direction, bust,
            // offset and name.
            lynn = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Lynn", lynnPath.location,
                    "");

            // Yields only one frame when a transition is in progress; it does not loop until the
            // transition ends.
            if (GameManager.SceneTransitioning)
            {
                yield return null;
            }

            // Paired with ShowAllUI in Complete, which undoes this hide once the cutscene ends.
            UIHandler.Instance.HideAllUI(true, true);

            Player.Instance.SetPosition(playerPath.location);
            Player.Instance.facingDirection = Direction.West;

            lynn.FacingDirection = Direction.East;
            DialogueController.Instance.CancelDialogue();
            // The dialogue portrait is set before each speaker's lines so the bust and name match
            // whoever is talking.
            DialogueController.Instance.SetDialogueBustVisuals(lynn.Bust, lynn._bustOffset, lynn.NPCName, false);

            // Pause of 2.2 seconds on the train before Lynn's first question.
            yield return new WaitForSeconds(2.2f);

            // The reply list and the response list both hold three entries, in matching order.
            yield return DialogueSingleWithResponse("Sorry to bother you, but is this seat taken?[]You're not going to Sun Haven, are you?",
                    new List<(string texts, UnityEngine.Events.UnityAction actions)> {
                        ("Yes, I am.", null),
                        ("You're going to Sun Haven?", null),
                        ("What's it to you?", null) },
                    new List<string> { "Really? I suppose that will make us neighbors, then!", "Yes, I am. If that's where you're headed, then that will make us neighbors!", "Sorry, you're right. It's none of my business." },
                    false);

            yield return DialogueSingleWithResponse("Well, my name is Lynn. What's yours?[]...[]XX? I wish I had a more interesting name like yours.[]May I ask you something, XX? I was wondering if you've heard the same rumors I have. People say there are monsters all over this area. Have you heard anything like that?",
                    new List<(string texts, UnityEngine.Events.UnityAction actions)> {
                        ("Yes, I have...", null),
                        ("No, I haven't.", null),},
                    new List<string> { "You sound worried... Should I be worried, too?", "Oh, no? That's surprising.[]I've heard there's a city full of monsters out there. People haven't been traveling as much because they're afraid of monsters on the road. I don't know if it's true, though." },
                    false);


            // Each wish option's action adds a different item ID to the player's inventory, so the
            // choice made decides which single item is granted.
            yield return DialogueSingle("I'm so sorry, I didn't mean to ruin the conversation. I'm sure Sun Haven is safe and sound.[]Oh, look out the window - there's a shooting star! Make a wish, quick!",
                new List<(string texts, UnityEngine.Events.UnityAction actions)> {
                    ("[Wish for Romance]", () => { Player.Instance.Inventory.AddItem(6202); }),
                    ("[Wish for Riches]",() => { Player.Instance.Inventory.AddItem(6201); }),
                    ("[Wish for Adventure]", () => { Player.Instance.Inventory.AddItem(6200); }),
                    ("[Wish for Peace]", () => { Player.Instance.Inventory.AddItem(6203); }), }, false);

            // Continue is passed as the node's callback, and WaitForContinue below holds the
            // routine until it has fired.
            DialogueController.Instance.PushDialogue(new DialogueNode
                    {dialogueText = new List<string> {"Here's to hoping our wishes come true... It looks like we're coming in to the station now. Oh gosh, I'm nervous - but we don't want to keep Sun Haven waiting!"}},
                    Continue, true);

            yield return WaitForContinue();

            // The callback runs when the scene change finishes. It calls Continue to release the
            // wait at the next yield and spawns the station NPCs. Lucia and Nathaniel face west
            // while Lynn and the player face east. Lines after that wait read lucia and nathaniel,
            // so they must be created here before the routine moves on.
            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(playerPath2[0].location, playerPath2[0].sceneToLoadString, null, () =>
            {
                Continue();
                lynn = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Lynn",
                        lynnPath2[0].location,
                        lynnPath2[0].sceneToLoadString);
                lynn.FacingDirection = Direction.East;
                lucia = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Lucia", luciaPath[0].location,
                       luciaPath[0].sceneToLoadString);
                lucia.FacingDirection = Direction.West;
                nathaniel = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Nathaniel", nathanielPath[0].location,
                        nathanielPath[0].sceneToLoadString);
                nathaniel.FacingDirection = Direction.West;
                Player.Instance.facingDirection = Direction.East;
            }, fadeInOut: true, fadeMultiplier: 1f);

            yield return WaitForContinue();
            // A one-second gap after the fade before Lucia speaks.
            yield return new WaitForSeconds(1f);

            // From here to Lynn's farewell, every line follows the same pattern: set the speaker's
            // bust, push one node, and wait. Lucia and Nathaniel alternate.
            DialogueController.Instance.SetDialogueBustVisuals(lucia.Bust, lucia._bustOffset, lucia.NPCName, false);
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                    { "There you are! I was just starting to worry. I'm very happy to welcome you both to Sun Haven![]I am Lucia, the Archmage of Sun Haven. And allow me to introduce Nathaniel, the captain of the town guard." }
            }, Continue, false);

            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(nathaniel.Bust, nathaniel._bustOffset, nathaniel.NPCName, false);

            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                        "Glad to meet you, travelers. You came at a good time. Sun Haven's never been safer.[]Lynn, I'm excited to see the work you do with Solon.[]And you're XX? You know, I wasn't sure I'd ever see this land farmed again - I can't wait to see what it looks like after you put a little hard work into it!"
                }
            }, Continue, false);

            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(lucia.Bust, lucia._bustOffset, lucia.NPCName, false);

            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                        "Nathaniel and I give most of our waking hours to Sun Haven. Our purpose is to guide this town forward, including its citizens.[]I just want the two of you to know that we're here for you if you need anything. Truly, don't hesitate to seek us out!"
                }
            }, Continue, false);

            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(nathaniel.Bust, nathaniel._bustOffset, nathaniel.NPCName, false);

            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                    { "A lot of your new neighbors will say the same thing, too. All of us in Sun Haven are very familiar with each other. People stick around here for a reason. You'll find a reason to stay too, I bet." }
            }, Continue, false);

            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(lucia.Bust, lucia._bustOffset, lucia.NPCName, false);

            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                    { "There's so much for you to do here, I'm getting excited thinking about it all! Nathaniel, when do you think our new neighbors should visit the Sun Dragon?" }
            }, Continue, false);

            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(nathaniel.Bust, nathaniel._bustOffset, nathaniel.NPCName, false);

            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                    { "I'm not sure, but maybe they should at least see their beds first?" }
            }, Continue, false);

            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(lucia.Bust, lucia._bustOffset, lucia.NPCName, false);

            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                    { "Oh, of course you're right! I'm getting ahead of myself. XX, why don't I accompany you to your new home?" }
            }, Continue, false);

            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(nathaniel.Bust, nathaniel._bustOffset, nathaniel.NPCName, false);

            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                    { "Lynn, I'll show you to your house. We have you set up near the quarry. Come, follow me.[]Oh - it was nice meeting you, XX!" }
            }, Continue, false);

            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(lynn.Bust, lynn._bustOffset, lynn.NPCName, false);

            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                    { "Thanks for riding with me, XX. Bye for now!" }
            },Continue, true);

            yield return WaitForContinue();


            // Only Nathaniel and Lynn are given routes; Lucia stays in place for her final line.
            nathaniel.SetFullPath(nathanielPath);
            lynn.SetFullPath(lynnPath2);

            // The 1.6-second wait gives the two walkers time to move before Lucia speaks again.
            yield return new WaitForSeconds(1.6f);
            DialogueController.Instance.SetDialogueBustVisuals(lucia.Bust, lucia._bustOffset, lucia.NPCName, false);

            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string> { "Shall we?" }
            }, Continue, true);

            yield return WaitForContinue();
            

            // Short pause after "Shall we?" before the fade to the farm starts.
            yield return new WaitForSeconds(.7f);

            // The destination is a fixed position in the "2playerfarm" scene rather than an
            // inspector path. The callback releases the wait below and then tears down the station
            // NPCs.
            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector2(355.9167f, 124.1562f),
                    "2playerfarm", null, () =>
                    {
                        Continue();
                        // Each NPC is checked separately, so one that is already destroyed or was
                        // never created is skipped without affecting the others.
                        if (lynn)
                        {
                            SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(lynn);
                        }

                        if (nathaniel)
                        {
                            SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(nathaniel);
                        }

                        if (lucia)
                        {
                            SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(lucia);
                        }

                        // The player is turned west after arriving on the farm.
                        Player.Instance.facingDirection = Direction.West;
                    }, fadeInOut: true, fadeMultiplier: 1f);

            yield return WaitForContinue();

            // Reached only after the farm scene-change callback has called Continue, so the flags
            // and UI restore happen after the NPCs are removed.
            Complete();
        }
    }
}
