/*
 * A cutscene that walks the player along a set path and runs a cinematic camera starting from the
 * player's current view. It then delivers a long dialogue and, once the dialogue ends, completes
 * TheSunDragonsProtection9Quest and starts TheMysteryOfNelvari1Quest and ClearingTheRoad1Quest. It
 * then hands the camera back to the player and completes. Complete spawns a temporary NPC named
 * Roza whose overriding dialogue offers a return to Town9 or a choice to stay. The field roza is
 * shared between Complete, the response actions and OnDisable, which removes the NPC.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using DG.Tweening;
using Sirenix.OdinInspector;

namespace Wish
{
    public class TimeOfNeedCutscene2 : Cutscene
    {
        /// <summary>
        /// Its first camera spot is overwritten at runtime with the player camera's position, so
        /// the cinematic starts from the current view.
        /// </summary>
        [SerializeField] CinematicCamera cinCamera;
        /// <summary>
        /// Path the player follows at the start of SceneRoutine, at speed 5.
        /// </summary>
        [SerializeField] private List<PathDescription> _playerPath;
        /// <summary>
        /// Null until Complete runs; it is kept so that the response action and OnDisable can
        /// destroy the same temporary NPC.
        /// </summary>
        NPCAI roza;

        public override void Complete()
        {
            base.Complete();

            // Spawned after base.Complete, at fixed coordinates and facing west, as a way back out
            // of the scene.
            roza = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Roza", new Vector3(116f, 87.85802f, 0f));
            roza.FacingDirection = Direction.West;

            // Response keys 1 and 2 are the two options shown for the single question.
            roza.OverrideDialogue(new DialogueNode()
            {
                dialogueText = new List<string>()
                {
                    "Are you ready to head back?"
                },
                responses = new Dictionary<int, Response>
                {
                    {
                        1, new Response()
                        {
                            responseText = new StringFunction(() =>
                            {
                                return "I'm ready to go.";
                            }),
                            action = new UnityAction(() =>
                            {
                                // Choosing to leave changes scene to Town9; the callback passed
                                // second turns the player south and destroys Roza.
                                SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector3(421.2083f, 312.0143f), "Town9",
                                    null, () =>
                                    {
                                        Player.Instance.facingDirection = Direction.South;
                                        SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(roza);
                                    });
                            })
                        }
                    },
                    {
                        2, new Response()
                        {
                            responseText = new StringFunction(() =>
                            {
                                return "I'd rather stay.";
                            }),
                            action = new UnityAction(() =>
                            {
                                // Choosing to stay only closes the dialogue, so Roza remains and
                                // can be spoken to again.
                                DialogueController.Instance.CancelDialogue();
                            })
                        }
                    },
                }
            });

            UIHandler.Instance.ShowAllUI(false);
        }

        protected override IEnumerator SceneRoutine()
        {
            UIHandler.Instance.HideAllUI(false, true);

            // SetFullPath is not waited on; the one-second wait below runs while the player walks,
            // and the callback faces the player north.
            Player.Instance.SetFullPath(_playerPath, 5f, () =>
            {
                Player.Instance.facingDirection = Direction.North;
            });

            yield return new WaitForSeconds(1f);

            // Spot 0 is set before the camera is activated so that the cinematic begins exactly
            // where the player camera is, at zoom 11.25.
            cinCamera.cameraSpots[0].location = Player.Instance.CameraController.transform.position;
            cinCamera.cameraSpots[0].zoom = 11.25f;
            cinCamera.gameObject.SetActive(true);
            // CameraRoutine is not yielded on; the two-second wait gives it time before dialogue
            // starts.
            cinCamera.CameraRoutine();

            yield return new WaitForSeconds(2f);

            DialogueController.Instance.ResetDialogue();
            DialogueController.Instance.SetDefaultBox("");

            DialogueController.Instance.PushDialogue(new DialogueNode()
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "At last you're here, XX.[]" +
                    "My suspicions were correct. A powerful spell has been cast over the monster city of Withergate, creating an everlasting darkness." +
                    "[]" +
                    "This spell prevents my entry into the city, and at its source is the Moon Dragon, Dynus." +
                    "[]" +
                    "Dynus conceals himself behind the safety of his spell while the darkness spreads over our world. If this spell reaches us, Sun Haven will be shrouded in eternal darkness..." +
                    "[]........[]" +
                    "XX, I believe you have come to Sun Haven for a reason. I gave you my blessing because I sensed a greater power within you." +
                    "[]" +
                    "Your power and wit is the key to our success. As I myself cannot confront Dynus, it is you who must stop his dark magic, XX." +
                    "[]" +
                    "I realize I am asking you to walk a dangerous path, but you need not walk it alone." +
                    "[]" +
                    "For guidance, travel west to the elven city Nel'Vari and find the World Dragon, Nivara. I know the Elven city is mere myth to the Humans, but it is as real as the dirt beneath your feet." +
                    "[]" +
                    "Gaining entry will be difficult. The entrance to Nel'Vari lies deep in the <b>Western Forest</b>, guarded by a mysterious puzzle. The key to the puzzle, I do not know." +
                    "[]" +
                    "However, the Elves consider their culture to be sacred. Learning more about the Elves could provide insight to the puzzle's solution." +
                    "[]" +
                    "I, too, have some teachings that will better prepare you to face Dynus. However, you will need to grow in strength before training with me." +
                    "[]" +
                    "Ultimately, it is up to you to decide which path to take, but be warned, facing Dynus in your current state would be quite dangerous." +
                    "[]" +
                    "XX, I suggest you train with Nivara and myself before confronting the Moon Dragon. But of course, this is your journey." +
                    "[]" +
                    "Go now. Prepare yourself. You must face Dynus and save Sun Haven from a dark fate!"
                }
            }
            , Continue, true);

            yield return WaitForContinue();

            // Quest changes happen only after the whole dialogue has been continued through.
            Player.Instance.QuestList.CompleteQuest("TheSunDragonsProtection9Quest");
            Player.Instance.QuestList.StartQuest("TheMysteryOfNelvari1Quest");
            Player.Instance.QuestList.StartQuest("ClearingTheRoad1Quest");

            // The cinematic camera is turned off before the player camera is reset from its final
            // position, with 2.5 passed to the reset.
            cinCamera.gameObject.SetActive(false);
            Player.Instance.ResetPlayerCamera(cinCamera.transform.position, 2.5f);
            Complete();
        }

        private void OnDisable()
        {
            // The null-conditional covers the case where NPCManager has no instance when this
            // object is disabled, such as during teardown.
            SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(roza);
        }
    }
}
