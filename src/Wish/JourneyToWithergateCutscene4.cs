/*
 * Stages a meeting with three temporary NPCs, Cordelia, Darius and Xyla, across two scenes and a
 * return trip. Cordelia is spawned first, and the routine waits for the player's walk and then
 * hers before she speaks. A scene change to "Withergatecastletransition" carries her along, and
 * Darius and Xyla are spawned there. Each step resumes when a path or scene-change callback calls
 * Continue, and each speaker's bust is set on DialogueController before their lines. At the end
 * the player is sent to "Withergate", and both Complete and OnDisable hand the spawned NPCs back
 * to NPCManager for removal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class JourneyToWithergateCutscene4 : Cutscene
    {
        [SerializeField] List<PathDescription> cordeliaPath1;
        [SerializeField] List<PathDescription> cordeliaPath2;
        [SerializeField] List<PathDescription> cordeliaPath3;
        [SerializeField] List<PathDescription> playerPath1;
        [SerializeField] List<PathDescription> playerPath2;
        [SerializeField] List<PathDescription> dariusPath1;
        [SerializeField] List<PathDescription> xylaPath1;

        /// <summary>
        /// SceneRoutine creates these rather than serializing them, so each stays null until its
        /// spawn step runs.
        /// </summary>
        NPCAI cordelia, darius, xyla;

        /// <summary>
        /// Runs on disable whether or not Complete ran. The null-conditional skips cleanup when no
        /// NPCManager instance exists.
        /// </summary>
        private void OnDisable()
        {
            SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(cordelia);
            SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(darius);
            SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(xyla);
        }

        /// <summary>
        /// Advances quest 4 to 5 without a HasQuest check and marks all three NPCs as talked to.
        /// </summary>
        public override void Complete()
        {
            base.Complete();

            UIHandler.Instance.ShowAllUI(false);

            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(cordelia);
            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(darius);
            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(xyla);

            Player.Instance.QuestList.CompleteQuest("JourneyToWithergate4Quest");
            Player.Instance.QuestList.StartQuest("JourneyToWithergate5Quest");

            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("TalkedToCordelia", true);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("TalkedToXyla", true);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("TalkedToDarius", true);
        }

        protected override IEnumerator SceneRoutine()
        {
            // Cordelia appears at her first waypoint, so cordeliaPath1 needs at least one point.
            // She stays put until the player's walk ends.
            cordelia = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Cordelia", cordeliaPath1[0].location, "", true);

            // The callback resumes the routine and turns the player north before Cordelia walks
            // over.
            Player.Instance.SetFullPath(playerPath1, 4f, () => { Continue(); Player.Instance.facingDirection = Direction.North; });
            yield return WaitForContinue();

            cordelia.SetFullPath(cordeliaPath1, () => { Continue(); });
            yield return WaitForContinue();

            DialogueController.Instance.SetDialogueBustVisuals(cordelia.Bust, cordelia.NPCName);
            yield return DialogueSingleNoResponse("Ew, an outsider coming in through the sewer. How vulgar.[]It's your unlucky day. My name is Cordelia, and I hold a seat on the Demon King Minos's royal council. As it happens, I'm on my way to see the prince right this moment. I'm sure he'll be thrilled to meet you.", true);

            // Places the player at the start of playerPath2. One callback resumes the routine; the
            // other moves Cordelia to her castle route start and sets her Scene to the new one.
            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(playerPath2[0].location, "Withergatecastletransition", null, () => { Continue(); }, () => { cordelia.transform.position = cordeliaPath2[0].location; cordelia.Scene = "Withergatecastletransition"; }, true);
            yield return WaitForContinue();

            darius = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Darius", dariusPath1[0].location, "", true);
            xyla = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Xyla", xylaPath1[0].location, "", true);

            int option;

            // The player matches Cordelia's speed. Neither of their paths resumes the routine;
            // only Darius's arrival does. Cordelia turns west when she stops.
            Player.Instance.SetFullPath(playerPath2, cordelia._pathMoveSpeed);
            cordelia.SetFullPath(cordeliaPath2, () => { cordelia.FacingDirection = Direction.West; });
            darius.SetFullPath(dariusPath1, () => { Continue(); });

            // Xyla sets off one second after Darius.
            yield return new WaitForSeconds(1f);

            xyla.SetFullPath(xylaPath1);
            yield return WaitForContinue();

            // Darius and Xyla are given their _bustOffset, while Cordelia's bust is set without
            // one.
            DialogueController.Instance.SetDialogueBustVisuals(darius.Bust, darius._bustOffset, darius.NPCName);
            yield return DialogueSingleNoResponse("What's this? Did you catch something for dinner?", false);

            DialogueController.Instance.SetDialogueBustVisuals(cordelia.Bust, cordelia.NPCName);
            yield return DialogueSingleNoResponse("I found this intruder sneaking in through the sewer system.", false);

            DialogueController.Instance.SetDialogueBustVisuals(darius.Bust, darius._bustOffset, darius.NPCName);
            yield return DialogueSingleNoResponse("The sewer, you said? So old Charon is still repaying his debt. Good to know.[]Cordelia, I believe there's a matter at the pet shop that requires your attention. You go ahead. Xyla and I will handle this.", false);

            DialogueController.Instance.SetDialogueBustVisuals(cordelia.Bust, cordelia.NPCName);
            yield return DialogueSingleNoResponse("Yes, Prince Darius.", true);

            // Cordelia walks off with no callback. The fixed 1.75 second wait gives her time to
            // leave instead of waiting for her arrival.
            cordelia.SetFullPath(cordeliaPath3);

            yield return new WaitForSeconds(1.75f);

            DialogueController.Instance.SetDialogueBustVisuals(darius.Bust, darius._bustOffset, darius.NPCName);
            yield return DialogueSingleNoResponse("Don't think yourself too clever just because you found your way through the sewers like a rat.", false);

            DialogueController.Instance.SetDialogueBustVisuals(xyla.Bust, xyla._bustOffset, xyla.NPCName);
            yield return DialogueSingleNoResponse("Didn't Cordelia block that entrance off with a fog spell?", false);

            DialogueController.Instance.SetDialogueBustVisuals(darius.Bust, darius._bustOffset, darius.NPCName);
            yield return DialogueSingleNoResponse("The intruder seems to have gotten past it. The problem with confusion spells is that they rely on the subject having brains.", false);

            DialogueController.Instance.SetDialogueBustVisuals(xyla.Bust, xyla._bustOffset, xyla.NPCName);
            yield return DialogueSingleNoResponse("I told King Minos the sewer was a weak spot... You should talk to your daddy, Darius.", false);

            // Reset to 0 before the question; only the second answer sets 1.
            option = 0;
            DialogueController.Instance.SetDialogueBustVisuals(darius.Bust, darius._bustOffset, darius.NPCName);
            yield return DialogueSingle("It's irrelevant now.[]What are you here for, outsider?", new List<(string, UnityEngine.Events.UnityAction)>()
            {
                ("I need to speak with Dynus.", () => { option = 0; }),
                ("It's none of your business.", () => { option = 1; }),
            });

            // The dismissive answer adds a demand with a single reply. Both branches then continue
            // with the same lines.
            if (option == 1)
            {
                yield return DialogueSingle("You don't seem to understand the situation here. You're in MY custody. If you don't answer my question, you'll spend the next 5 years locked in my dungeon before I decide to ask again.", new List<(string, UnityEngine.Events.UnityAction)>()
                {
                    ("I need to speak with Dynus.", () => { option = 0; }),
                });
            }

            // No bust call precedes this line, so Darius's bust, the last one set, stays shown.
            yield return DialogueSingleNoResponse("The Moon Dragon? You think you can break into our city and waltz right up to Dynus, just like that? You've got some nerve for a little rat!", false);

            yield return DialogueSingleNoResponse("Anyone seeking audience with the Moon Dragon must be granted permission by King Minos.[]Unfortunately for you, he won't waste time with worthless tourists. King Minos only speaks to his citizens.", false);

            DialogueController.Instance.SetDialogueBustVisuals(xyla.Bust, xyla._bustOffset, xyla.NPCName);
            yield return DialogueSingleNoResponse("That's right, outsider. You want to talk to King Minos? You better start looking for a home here![]Actually, I think the apartment building down the road has vacancies.", false);

            DialogueController.Instance.SetDialogueBustVisuals(darius.Bust, darius._bustOffset, darius.NPCName);
            yield return DialogueSingleNoResponse("I wasn't going to tell that to the outsider, Xyla, but since you seem to want a sewer rat for a neighbor... yes, I believe the apartment building does have one room available.", true);

            DialogueController.Instance.SetDialogueBustVisuals(xyla.Bust, xyla._bustOffset, xyla.NPCName);
            yield return DialogueSingleNoResponse("It's not like they can get an apartment there anyway. Mine cost me a whole 500 tickets! And I'm guessing the outsider isn't <i>exactly</i> rich in Withergate tickets.", false);

            DialogueController.Instance.SetDialogueBustVisuals(darius.Bust, darius._bustOffset, darius.NPCName);
            yield return DialogueSingleNoResponse("That's enough Xyla. Let's leave our unwelcome guest. They're no threat to us. Guards, escort them back to the sewer they crawled out of.", false);

            DialogueController.Instance.SetDialogueBustVisuals(xyla.Bust, xyla._bustOffset, xyla.NPCName);
            yield return DialogueSingleNoResponse("Catch you later, sewer rat!", true);

            // Returns the player to "Withergate" at the first waypoint of the route walked at the
            // start. Here the Continue callback is passed as the third argument.
            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(playerPath1[0].location, "Withergate", () => { Continue(); });
            yield return WaitForContinue();

            Complete();
        }
    }
}
