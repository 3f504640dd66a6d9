/*
 * Runs an inspector-configured hangout: it moves the player to a set scene and position, spawns a
 * temporary NPC there, plays a list of authored dialogue steps, then returns the player to where
 * they started. The shared npc field is filled inside the scene-change callback, and every option
 * callback and Complete use it afterwards. Each scene change hands Continue to ChangeScene and
 * then yields WaitForContinue, so the routine only moves on once that callback has run.
 * DialogueChain and RelationshipResponse are the serializable data behind each step and each
 * selectable line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

namespace Wish
{
    public class HangoutCutscene : Cutscene
    {
        /// <summary>
        /// Passed to InstantiateTemporaryNPC as the identity of the NPC to spawn.
        /// </summary>
        [SerializeField] private string NPCname;
        /// <summary>
        /// Steps play strictly in list order, and the last entry is the one flagged as final for
        /// the Single and DoubleTree types.
        /// </summary>
        [SerializeField, Sirenix.OdinInspector.ListDrawerSettings(NumberOfItemsPerPage = 1)] private List<DialogueChain> dialogueChain = new List<DialogueChain>();


        /// <summary>
        /// Gives both the player's destination and the scene the NPC is spawned into.
        /// </summary>
        [SerializeField] private PathDescription playerLocation;
        /// <summary>
        /// Only its location is read; its scene string is never used, so the NPC always appears in
        /// playerLocation's scene.
        /// </summary>
        [SerializeField] private PathDescription npcLocation;
        /// <summary>
        /// Both facing directions are applied inside the arrival callback, after the scene has
        /// loaded.
        /// </summary>
        [SerializeField] private Direction playerFacingDirection;
        [SerializeField] private Direction npcFacingDirection;

        /// <summary>
        /// Null until the arrival callback runs, so the option callbacks and Complete rely on the
        /// first scene change having finished.
        /// </summary>
        private NPCAI npc;

        /// <summary>
        /// Runs at the end of SceneRoutine, after the player is back in the original scene, and
        /// removes the temporary NPC spawned on arrival.
        /// </summary>
        public override void Complete()
        {
            base.Complete();

            UIHandler.Instance.ShowAllUI(false);
            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(npc);
        }

        protected override IEnumerator SceneRoutine()
        {
            // Captured before any scene change so the return trip can restore both the original
            // position and the original scene.
            Vector2 playerOriginalLocation = Player.Instance.transform.position;
            string originalScene = ScenePortalManager.ActiveSceneName;

            // The spawn and the facing setup sit in the callback because the target scene must be
            // loaded first; Continue there releases the wait below.
            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(playerLocation.location, playerLocation.sceneToLoadString, null, null, () =>
            {
                npc = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC(NPCname, npcLocation.location, playerLocation.sceneToLoadString, true);
                npc.FacingDirection = npcFacingDirection;
                Player.Instance.facingDirection = playerFacingDirection;
                Continue();
            });
            yield return WaitForContinue();

            // A one-second pause after arrival before any dialogue appears.
            yield return new WaitForSeconds(1f);

            DialogueController.Instance.ResetDialogue();

            // Passing i == dialogueChain.Count - 1 marks only the last step as final, so with
            // three steps only index 2 gets true.
            for (int i = 0; i < dialogueChain.Count; i++)
            {
                // Declared inside the loop, so each option lambda captures its own step rather
                // than whichever step the loop reached last.
                var dialogue = dialogueChain[i];
                // The step's emote is shown before its opener.
                DialogueController.Instance.Emote(dialogue.emote);
                switch (dialogue.dialogueType)
                {
                    case DialogueTreeType.Single:
                        // With two or more options only the first two are offered and any extras
                        // are ignored. Otherwise only options[0] is offered, so the list needs at
                        // least one entry.
                        if (dialogue.options.Count >= 2)
                        {
                            // Every option callback adds the option's relationshipIncrease, calls
                            // DatePlayer when dateNPC is set, then shows the option's emote.
                            yield return DialogueSingle(dialogue.opener, new List<(string, UnityAction)>
                            {
                                (dialogue.options[0].dialogue, () =>
                                {
                                    npc.AddRelationship(dialogue.options[0].relationshipIncrease);
                                    if (dialogue.options[0].dateNPC)
                                    {
                                        npc.DatePlayer();
                                    }
                                    DialogueController.Instance.Emote(dialogue.options[0].emote);
                                }),
                                (dialogue.options[1].dialogue, () =>
                                {
                                    npc.AddRelationship(dialogue.options[1].relationshipIncrease);
                                    if (dialogue.options[1].dateNPC)
                                    {
                                        npc.DatePlayer();
                                    }
                                    DialogueController.Instance.Emote(dialogue.options[1].emote);
                                })
                            }, i == dialogueChain.Count - 1);
                        }
                        else
                        {
                            yield return DialogueSingle(dialogue.opener, new List<(string, UnityAction)>
                            {
                                (dialogue.options[0].dialogue, () =>
                                {
                                    npc.AddRelationship(dialogue.options[0].relationshipIncrease);
                                    if (dialogue.options[0].dateNPC)
                                    {
                                        npc.DatePlayer();
                                    }
                                    DialogueController.Instance.Emote(dialogue.options[0].emote);
                                }),
                            }, i == dialogueChain.Count - 1);
                        }
                        break;
                    // Responses are paired with options by index, so responses needs as many
                    // entries as options are offered, one or two.
                    case DialogueTreeType.SingleWithResponse:
                        if (dialogue.options.Count >= 2)
                        {
                            // Unlike the other two step types, no final-step flag is passed here.
                            yield return DialogueSingleWithResponse(dialogue.opener, new List<(string, UnityAction)>
                            {
                                (dialogue.options[0].dialogue, () =>
                                {
                                    npc.AddRelationship(dialogue.options[0].relationshipIncrease);
                                    if (dialogue.options[0].dateNPC)
                                    {
                                        npc.DatePlayer();
                                    }
                                    DialogueController.Instance.Emote(dialogue.options[0].emote);
                                }),
                                (dialogue.options[1].dialogue, () =>
                                {
                                    npc.AddRelationship(dialogue.options[1].relationshipIncrease);
                                    if (dialogue.options[1].dateNPC)
                                    {
                                        npc.DatePlayer();
                                    }
                                    DialogueController.Instance.Emote(dialogue.options[1].emote);
                                })
                            }, new List<string>
                            {
                                dialogue.responses[0], dialogue.responses[1]
                            });
                        }
                        else
                        {
                            yield return DialogueSingleWithResponse(dialogue.opener, new List<(string, UnityAction)>
                            {
                                (dialogue.options[0].dialogue, () =>
                                {
                                    npc.AddRelationship(dialogue.options[0].relationshipIncrease);
                                    if (dialogue.options[0].dateNPC)
                                    {
                                        npc.DatePlayer();
                                    }
                                    DialogueController.Instance.Emote(dialogue.options[0].emote);
                                }),
                            }, new List<string>
                            {
                                dialogue.responses[0]
                            });
                        }
                        break;
                    // Indexes a fixed shape: options[0..1], responses[0..1], finalOptions[0..3]
                    // and finalResponses[0..3]. Fewer entries in any list will throw when indexed.
                    case DialogueTreeType.DoubleTree:
                        yield return DialogueTreeChain(dialogue.opener, new List<(string, UnityAction)>
                        {
                            (dialogue.options[0].dialogue, () =>
                            {
                                npc.AddRelationship(dialogue.options[0].relationshipIncrease);
                                if (dialogue.options[0].dateNPC)
                                {
                                    npc.DatePlayer();
                                }
                                DialogueController.Instance.Emote(dialogue.options[0].emote);
                            }),
                            (dialogue.options[1].dialogue, () =>
                            {
                                npc.AddRelationship(dialogue.options[1].relationshipIncrease);
                                if (dialogue.options[1].dateNPC)
                                {
                                    npc.DatePlayer();
                                }
                                DialogueController.Instance.Emote(dialogue.options[1].emote);
                            })
                        }, new List<string>
                        {
                            dialogue.responses[0], dialogue.responses[1]
                        }, new List<List<(string, UnityAction)>>
                        {
                            // finalOptions 0 and 1 form the first inner list and 2 and 3 the
                            // second, in the same order as the two opening options. finalResponses
                            // are grouped the same way.
                            new List<(string, UnityAction)>
                            {
                                (dialogue.finalOptions[0].dialogue, () =>
                                {
                                    npc.AddRelationship(dialogue.finalOptions[0].relationshipIncrease);
                                    if (dialogue.finalOptions[0].dateNPC)
                                    {
                                        npc.DatePlayer();
                                    }
                                    DialogueController.Instance.Emote(dialogue.finalOptions[0].emote);
                                }),
                                (dialogue.finalOptions[1].dialogue, () =>
                                {
                                    npc.AddRelationship(dialogue.finalOptions[1].relationshipIncrease);
                                    if (dialogue.finalOptions[1].dateNPC)
                                    {
                                        npc.DatePlayer();
                                    }
                                    DialogueController.Instance.Emote(dialogue.finalOptions[1].emote);
                                }),
                            },
                            new List<(string, UnityAction)>
                            {
                                (dialogue.finalOptions[2].dialogue, () =>
                                {
                                    npc.AddRelationship(dialogue.finalOptions[2].relationshipIncrease);
                                    if (dialogue.finalOptions[2].dateNPC)
                                    {
                                        npc.DatePlayer();
                                    }
                                    DialogueController.Instance.Emote(dialogue.finalOptions[2].emote);
                                }),
                                (dialogue.finalOptions[3].dialogue, () =>
                                {
                                    npc.AddRelationship(dialogue.finalOptions[3].relationshipIncrease);
                                    if (dialogue.finalOptions[3].dateNPC)
                                    {
                                        npc.DatePlayer();
                                    }
                                    DialogueController.Instance.Emote(dialogue.finalOptions[3].emote);
                                }),
                            }
                        }, new List<List<string>>
                        {
                            new List<string>
                            {
                                dialogue.finalResponses[0],
                                dialogue.finalResponses[1],
                            },
                            new List<string>
                            {
                                dialogue.finalResponses[2],
                                dialogue.finalResponses[3]
                            }
                        }, i == dialogueChain.Count - 1);
                        break;
                }
            }

            // Returns to the captured position and scene, and Continue again gates the routine
            // until the load has finished.
            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(playerOriginalLocation, originalScene, null, null, () =>
            {
                Continue();
            });
            yield return WaitForContinue();

            // Called only after the return scene change, so the temporary NPC is destroyed once
            // the player has left the hangout scene.
            Complete();
        }
    }

    /// <summary>
    /// One authored dialogue step. dialogueType selects which of the lists below SceneRoutine
    /// reads.
    /// </summary>
    [Serializable]
    public class DialogueChain
    {
        public DialogueTreeType dialogueType;
        [TextArea] public string opener;
        public EmoteType emote;
        public List<RelationshipResponse> options;
        /// <summary>
        /// The Odin ShowIf conditions show responses only for SingleWithResponse and DoubleTree,
        /// and the final lists only for DoubleTree.
        /// </summary>
        [ShowIf("@(dialogueType ==DialogueTreeType.SingleWithResponse || dialogueType ==DialogueTreeType.DoubleTree)")]
        [TextArea] public List<string> responses;
        [ShowIf("dialogueType", DialogueTreeType.DoubleTree)]
        public List<RelationshipResponse> finalOptions;
        [TextArea, ShowIf("dialogueType", DialogueTreeType.DoubleTree)]
        public List<string> finalResponses;

        /// <summary>
        /// Pre-sizes every list to what DoubleTree indexes, two options and responses and four
        /// final options and responses, so a new entry has enough slots for any step type.
        /// </summary>
        public DialogueChain()
        {
            options = new List<RelationshipResponse>
            {
                new RelationshipResponse(),
                new RelationshipResponse()
            };
            responses = new List<string>
            {
                "",
                ""
            };
            finalOptions = new List<RelationshipResponse>
            {
                new RelationshipResponse(),
                new RelationshipResponse(),
                new RelationshipResponse(),
                new RelationshipResponse()
            };
            finalResponses = new List<string>
            {
                "",
                "",
                "",
                ""
            };
        }
    }

    /// <summary>
    /// One selectable line of dialogue and the effects applied to the NPC when the player picks it.
    /// </summary>
    [Serializable]
    public class RelationshipResponse
    {
        [TextArea] public string dialogue;
        /// <summary>
        /// Passed as-is to AddRelationship. Being an int, it can also be negative.
        /// </summary>
        public int relationshipIncrease;
        public EmoteType emote;
        public bool dateNPC;
    }
}
