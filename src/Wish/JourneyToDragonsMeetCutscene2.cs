/*
 * Plays the player's meeting with the Sun Dragon. It hides the UI, walks the player along a
 * serialized path, and starts a cinematic camera from the player camera's current spot. It then
 * pushes a chain of dialogue nodes, waiting on each through the Continue/WaitForContinue pair
 * before pushing the next. Only the first answer is stored, and it picks the wording of the second
 * question. After the quest completes, the camera goes back to the player and Complete spawns a
 * temporary Lucia, whose dialogue offers a return to Town9. The luciaAI reference is shared by
 * Complete, Lucia's dialogue callbacks and OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class JourneyToDragonsMeetCutscene2 : Cutscene
    {
        /// <summary>
        /// Assigned only in Complete; OnDisable passes it as it stands, so it is still null if the
        /// object is disabled before Complete has run.
        /// </summary>
        private NPCAI luciaAI;

        [SerializeField]
        private CinematicCamera cinCamera;
        [SerializeField]
        private List<PathDescription> _playerPath;

        private void OnDisable()
        {
            // The null-conditional skips the call entirely when no NPCManager instance exists.
            SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(luciaAI);
        }

        public override void Complete()
        {
            // The base completion runs first; ShowAllUI then restores the UI that SceneRoutine hid
            // at its start.
            base.Complete();
            UIHandler.Instance.ShowAllUI(false);
            // Starting the next quest here, after base.Complete, chains it directly behind the
            // quest completed near the end of SceneRoutine.
            Player.Instance.QuestList.StartQuest("TheSunDragonsProtection3Quest");

            // Lucia is spawned at a fixed world position facing west, so she is waiting once
            // control returns to the player.
            luciaAI = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Lucia", new Vector3(116, 87.85802f, 0), "", true);
            luciaAI.FacingDirection = Direction.West;

            // Replaces Lucia's normal dialogue with this node, so talking to her offers the two
            // choices below.
            luciaAI.OverrideDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "XX, you're a mage! I thought I felt some magical energy in you when we first met, but now that energy is bursting from you. Congratulations!",
                    "Elios gave me my blessing when I was much younger, so I know it can be a lot to take in. I'm always around to talk if you're feeling unsure about your magic or anything else.",
                    "For now, how about we head back home?"
                },
                responses = new Dictionary<int, Response>
                {
                    { 1, new Response{ responseText = () => "I'm ready to go.", action = () =>
                    {
                        // Leaving moves the player to the given position in Town9; the callback
                        // passed here faces the player south and removes the temporary Lucia.
                        SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector2(421.2083f, 312.0143f), "Town9", null, () =>
                        {
                            Player.Instance.facingDirection = Direction.South;
                            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(luciaAI);
                        }, null, true);
                    }
                    } },
                    { 2, new Response{ responseText = () => "I'd rather stay.", action = () =>
                    {
                        // Staying only closes the dialogue; Lucia is not destroyed, so she remains
                        // until OnDisable or a later departure.
                        DialogueController.Instance.CancelDialogue();
                    }
                    } }
                }
            });
        }

        protected override IEnumerator SceneRoutine()
        {
            // Captured by the first question's response lambdas; it stays 0 ("Myself") if none of
            // them runs.
            int response = 0;
            UIHandler.Instance.HideAllUI(false);

            yield return new WaitForSeconds(0.5f);

            Player.Instance.SetFullPath(_playerPath, 5, () =>
            {
                Player.Instance.facingDirection = Direction.North;
            });

            yield return new WaitForSeconds(1f);

            // Slot 0 is overwritten on every run so the cinematic starts exactly where the player
            // camera is, at zoom 11.25, before CameraRoutine moves it on.
            cinCamera.cameraSpots[0].location = Player.Instance.CameraController.transform.position;
            cinCamera.cameraSpots[0].zoom = 11.25f;
            cinCamera.gameObject.SetActive(true);
            cinCamera.CameraRoutine();

            yield return new WaitForSeconds(2f);

            // Questions
            response = 0;
            DialogueController.Instance.SetDefaultBox("");
            // Each node is pushed with Continue as its finish callback, and the WaitForContinue
            // that follows holds the routine until the player has read it and answered.
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "I have been waiting for you, XX. It is fortunate that Lucia brought you here unharmed.[]I am Elios, the Sun Dragon and guardian of Sun Haven.[]Sun Haven is an enduring community with a bountiful future. I carry the responsibility of preserving the commonwealth here. It is not a duty I take lightly.[]As guardian, I prefer to see each new arrival myself. XX, I require a glimpse of your innermost self.[]Clear your mind. Respond only with the purest truth.",
                    "XX, for whom do you live your life?",
                },
                responses = new Dictionary<int, Response>
                {
                    { 1, new Response{ responseText = () => "Myself.", action = () => response = 0 } },
                    { 2, new Response{ responseText = () => "My friends.", action = () => response = 1 } },
                    { 3, new Response{ responseText = () => "My family.", action = () => response = 2 } },
                    { 4, new Response{ responseText = () => "My ancestors.", action = () => response = 3 } }
                }
            }, Continue);
            // When this resumes, the chosen response's action has already set response to 0–3.
            yield return WaitForContinue();

            string nextMessage = "";
            // Maps the stored answer to the second question's text. For example, "My family" is
            // key 3, which sets response to 2 and picks the seed line; the lambdas only ever
            // produce 0–3.
            switch (response)
            {
                case 0: // Myself
                    nextMessage = "Yourself, I see. Indeed, every tree in the forest must lift itself out of the dirt.[]XX, where do you feel the strongest natural connection?";
                    break;
                case 1: // Friends
                    nextMessage = "Your friends, I see. Indeed, no one tree can make a forest.[]XX, where do you feel the strongest natural connection?";
                    break;
                case 2: // Family
                    nextMessage = "Your family, I see. Indeed, the tree can not grow without the seed.[]XX, where do you feel the strongest natural connection?";
                    break;
                case 3: // Ancestor
                    nextMessage = "Your ancestors, I see. Indeed, the fires of the past fertilize today's soil.[]XX, where do you feel the strongest natural connection?";
                    break;
            }

            // These answers, and those of the next question, carry no action; picking one only
            // advances the conversation.
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string> { nextMessage },
                responses = new Dictionary<int, Response>
                {
                    { 1, new Response{ responseText = () => "A blazing fire."} },
                    { 2, new Response{ responseText = () => "A soaring cloud."} },
                    { 3, new Response{ responseText = () => "A flowing river."} },
                    { 4, new Response{ responseText = () => "A standing tree."} }
                }
            }, Continue);
            yield return WaitForContinue();

            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string> { "XX, what sets your heart alight?"},
                responses = new Dictionary<int, Response>
                {
                    { 1, new Response{ responseText = () => "Fulfilling my destiny."} },
                    { 2, new Response{ responseText = () => "Living in the moment."} }
                }
            }, Continue);
            yield return WaitForContinue();

            // Finish
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "Hm... How curious. XX, there is power within you. Your energy is almost familiar. Were I blind, I would surely think a young dragon stood before me.[]I cannot say what this means for your fate, but this power will only grow. Mind your ways. Explore your connection with this magic. Nurture yourself.[]And XX, your powers will undoubtedly have consequences on our world. Though this responsibility falls only on you, remember that you are not alone.[]Do not alienate yourself from your neighbors. They will support you when you falter.[]I grant you my blessing, XX.[]You now have access to the great power that resides within you, but you must hone your skills before continuing on your journey. When the time is right, I will reach out to guide you.[]As you leave this place, you enter your new life. Walk confidently toward your fortune, XX.",
                }
            }, Continue, true, false);
            // Waits until the final speech has been dismissed before the quest is completed.
            yield return WaitForContinue();

            // CompleteQuest receives Continue, so the camera is not handed back until the quest
            // completion has called back.
            Player.Instance.QuestList.CompleteQuest("TheSunDragonsProtection2Quest", Continue);
            yield return WaitForContinue();

            cinCamera.gameObject.SetActive(false);
            // Hands the view back to the player camera, starting from where the cinematic camera
            // ended, with 2.5 as the second argument.
            Player.Instance.ResetPlayerCamera(cinCamera.transform.position, 2.5f);

            // Called last so that Lucia appears and the UI returns only after the camera handoff.
            Complete();
        }
    }
}
