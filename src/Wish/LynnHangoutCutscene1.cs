/*
 * Plays a fixed, hand-written hangout with one NPC. It moves the player to a hard-coded scene and
 * position, spawns the NPC beside them, then runs five dialogue steps in a fixed order whose
 * callbacks add hard-coded relationship amounts. Unlike HangoutCutscene, it makes no return scene
 * change. It ends with a screen fade and then Complete, which destroys the spawned NPC.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class LynnHangoutCutscene1 : Cutscene
    {
        /// <summary>
        /// Assigned in the arrival callback, then used by the option lambdas and by Complete.
        /// </summary>
        private NPCAI lynnAI;

        /// <summary>
        /// Removes the temporary NPC only after the final fade has called Continue.
        /// </summary>
        public override void Complete()
        {
            base.Complete();

            UIHandler.Instance.ShowAllUI(false);
            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(lynnAI);
        }

        protected override IEnumerator SceneRoutine()
        {
            // move player and lynn to right spots


            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector3(412f, 274.4753f), "Town9", null, null, () => {
                // Spawned at x = 410, two units left of the player at x = 412 on the same y.
                // Facing east and west, the two face each other.
                lynnAI = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Lynn", new Vector3(410f, 274.4753f), "Town9", true);
                lynnAI.FacingDirection = Direction.East;
                Player.Instance.facingDirection = Direction.West;
                Continue();
            });

            // Waits for the arrival callback's Continue, so lynnAI is set before any dialogue
            // runs.
            yield return WaitForContinue();

            yield return new WaitForSeconds(1f);


            // start dialogue here
            DialogueController.Instance.ResetDialogue();
            // The opening choices have null callbacks and change nothing. Only the follow-up
            // choices adjust the relationship.
            yield return DialogueTreeChain("Thanks for inviting me, XX. I was surprised when you asked, but it's nice to get my head out of the forge once in a while.", new List<(string, UnityAction)> {
                ("How is your apprenticeship going?", null),
                ("How are you settling into town?", null),
            }, new List<string> {
                "Solon tells me I'm doing well, but I don't know. Sometimes I can barely keep up.",
                "I guess I know Sun Haven pretty well by now, but I still miss my home a lot. My family, too. I don't quite know where I fit in here.",
            }, new List<List<(string, UnityAction)>>
            {
                // This first inner list follows the first opening choice and the second follows
                // the second. Each pair gives +2 for the first line and -1 for the second.
                new List<(string, UnityAction)> {
                    ("At least you're keeping up at all.", () => {
                        lynnAI.AddRelationship(2);
                    }),
                    ("Do you think this is right for you?", () => {
                        lynnAI.AddRelationship(-1);
                    })
                },
                new List<(string, UnityAction)> {
                    ("I think you're fitting in fine!", () => {
                        lynnAI.AddRelationship(2);
                    }),
                    ("I could tell you were having some trouble.", () => {
                        lynnAI.AddRelationship(-1);
                    })
                }
            }, new List<List<string>>{
                new List<string> {
                    "That's true. I could stand to remember that more often.",
                    "If you're suggesting I should quit, you can stop right there. I can't imagine letting my mother down.",
                },
                new List<string> {
                    "Aw, really? Maybe I'm just overthinking it. Thanks XX!",
                    "You can tell? Oh... Is that why you invited me out? On second thought, please don't answer that.",
                }
            });

            // Only the first branch affects the relationship, +2 or -1. The second branch's
            // choices both have null callbacks.
            yield return DialogueTreeChain("You know, I'm glad you moved here so soon after me. This way, it's less like I'm the outsider trying to fit in.[]It almost feels like we're in this together... Oh, but I don't mean 'together' together! Not like that![]Um, anyway...[]So how is your farm?", new List<(string, UnityAction)>
            {
                ("I have been hard at work on the farm.", null),
                ("I've been keeping busy outside of the farm.", null),
            }, new List<string>
            {
                "I bet you have! Not to be too presumptuous, but I really love fresh vegetables.",
                "Oh? So what have you been doing instead?",
            }, new List<List<(string, UnityAction)>>
            {
                new List<(string, UnityAction)>
                {
                    ("I'll bring you some!", () =>
                    {
                        lynnAI.AddRelationship(2);
                    }),
                    ("I sell all my crops for profit.", () =>
                    {
                        lynnAI.AddRelationship(-1);
                    })
                },
                new List<(string, UnityAction)>
                {
                    ("I've been keeping busy around town.", null),
                    ("I've been exploring the world.", null),
                }
            }, new List<List<string>>
            {
                new List<string>
                {
                    "You would, for me? That would be great!",
                    "Oh, sure, of course. It's your living. I understand.",
                },
                new List<string>
                {
                    "Oh, Nathaniel mentioned something about that! It sounds like you're making quite a name for yourself around here.[]Being a town figure like you or Nathaniel sounds like too much. I've got enough on my mind as it is.",
                    "Wow, I've only been exploring Sun Haven. I haven't even considered going outside of town yet. If I'm being honest, that sounds like too much. I've got enough on my mind as it is.",
                }
            });

            // Both choices are null and the final flag is false, so this step only leads into the
            // next question.
            yield return DialogueSingle("You know, it sounds like you're fitting in really easily here. XX, can I ask you something? It's kind of serious, so please don't tease me.", new List<(string, UnityAction)>
            {
                ("Go ahead.", null),
                ("What is it?", null),
            }, false);

            // The two answers give +2 and -1, and each is paired by index with the response below
            // it.
            yield return DialogueSingleWithResponse("Do... do you think I should have moved here to be an apprentice?[]I think I'm a good blacksmith, but I wonder what would have happened if Solon had chosen someone else.[]Maybe someone else would do a better job than me. Solon is a master, after all. He could apprentice anyone in the world.[]I just don't feel like I deserve to be here. Am I thinking about it too much, or did I really make a mistake?", new List<(string, UnityAction)>
            {
                ("You deserve to be here more than anyone!", () => {
                    lynnAI.AddRelationship(2);
                }),
                ("If you were meant to be here, would you be doubting yourself?", () => {
                    lynnAI.AddRelationship(-1);
                })
            }, new List<string>
            {
                "You mean it, and you're not teasing? Wow... I think I really needed to hear that. Thank you XX, you're a great friend.",
                "Sheesh... I never thought of that before. You might be right. I have a lot of thinking to do.",
            }, false);

            // The only step passed true as final. Choosing the second line adds 1, while the first
            // adds nothing.
            yield return DialogueSingleWithResponse("I still have some work to finish today, so I should be getting back now. Are you ready to go?", new List<(string, UnityAction)>
            {
                ("Sounds good.", null),
                ("I wish we could stay all day.", () => {
                    lynnAI.AddRelationship(1);
                })
            }, new List<string>
            {
                "This was fun, XX. Thanks for taking me out!",
                "Oh my goodness, I never know what to say when you're so nice to me![]This was fun, XX. Thanks for taking me out."
            }, true);

            // end dialogue

            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60f, Continue);

            // Continue is the fade's callback, so Complete waits for the fade to call it.
            yield return WaitForContinue();

            Complete();
        }
    }
}
