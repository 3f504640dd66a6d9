/*
 * Shows a three-choice floor prompt when the player uses the elevator, and passes the choice on to
 * one of two scene portals. Interact first cancels any running dialogue and then pushes one
 * dialogue node. The "up" and "down" responses call Interact on upPortal or downPortal, so those
 * portals' own opening-hour and progress checks still decide whether the player moves.
 * EndInteract, Target and UnTarget do nothing.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;
using QFSW.QC;

namespace Wish
{
    public class ApartmentElevator : Entity, IInteractable
    {

        public ScenePortalSpot upPortal;
        public ScenePortalSpot downPortal;

        public void Interact(int interactType)
        {
            DialogueController.Instance.CancelDialogue();
            DialogueController.Instance.SetDefaultBox("");

            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "What floor are you going to?"
                },
                responses = new Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Up to rooftop farm",
                            action = () =>
                            {
                                // This goes through ScenePortalSpot.Interact. A closed or locked
                                // destination shows its error dialogue instead of changing scene.
                                upPortal.Interact(0);
                            }
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "Down to lobby",
                            action = () =>
                            {
                                downPortal.Interact(0);
                            }

                        }
                    },
                    {
                        3, new Response
                        {
                            responseText = () => "Nevermind",
                            action = () => { EndInteract(0); }
                        }
                    }
                }
            });
        }

        public void EndInteract(int interactType)
        {

        }

        public void Target()
        {

        }

        public void UnTarget()
        {

        }

        /// <summary>
        /// This is built anew on each read. The offset matches ScenePortalSpot's interaction point
        /// except that x is 0.75 instead of 0.5.
        /// </summary>
        public InteractionInfo InteractionPoint => new InteractionInfo
        {
            transform = transform,
            interactionPoint = transform.position + new Vector3(0.75f, -1.0f, -1.0f) +
                               new Vector3(0, Constants.ONE_OVER_SQRT_TWO,
                                   -Constants.ONE_OVER_SQRT_TWO),
            interactionText = new List<string> { "Elevator" }
        };


    }
}
