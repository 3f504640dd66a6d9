/*
 * Runs a two-step riddle dialogue on a gate entity and hides the gate once the player gives the
 * right answers. Interact builds the dialogue from GetText, whose lines switch from lockedText to
 * unlockedText as the character's "NelvariTree" progress counter grows. Each answer calls Unlock
 * or FailUnlock. After a wrong answer, Interact shows only a short refusal for the next 60
 * seconds. Initialize restores the gate from quest completion on scene load, and the interacting
 * flag stops repeated Interact calls from stacking dialogues until EndInteract clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using WishNetworking;

namespace Wish
{
    public class NelvariGate : Entity, IInteractable, IInitializeOnSceneLoad
    {
        [SerializeField] List<string> lockedText;
        [SerializeField] List<string> unlockedText;

        bool interacting;
        /// <summary>
        /// Holds the Time.time of the last wrong answer; Initialize sets it to -100 so the first
        /// try after load is never throttled.
        /// </summary>
        float timeLastTried;

        void Start()
        {}

        public void Interact(int interactType)
        {
            if (interacting)
                return;

            interacting = true;

            // Any interaction while the third quest is active moves the chain on to the fourth
            // quest, before any answer is given.
            if (Player.Instance.QuestList.HasQuest("TheMysteryOfNelvari3Quest"))
            {
                Player.Instance.QuestList.CompleteQuest("TheMysteryOfNelvari3Quest");
                Player.Instance.QuestList.StartQuest("TheMysteryOfNelvari4Quest");
            }


            DialogueController.Instance.CancelDialogue();
            DialogueController.Instance.SetDefaultBox("");

            // With a wrong answer at 30 s, a try at 70 s still gets the refusal (40 < 60), and a
            // try at 95 s gets the riddle again. Returning here leaves interacting set until
            // EndInteract runs.
            if (Time.time - timeLastTried < 60)
            {
                DialogueController.Instance.PushDialogue(new DialogueNode
                {
                    dialogueText = new List<string> { "The tree is not saying anything this time...[]Maybe I should figure out what he is trying to say and come back later." }
                }, null, true);
                return;
            }

            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    GetText(0),
                    GetText(1),
                },
                responses = new Dictionary<int, Response>()
                {
                    {1, new Response { responseText = () =>$"Shed", action = () => FailUnlock() } },
                    {2, new Response { responseText = () =>$"Dread", action = () => FailUnlock() } },
                    {3, new Response { responseText = () =>$"Head", action = () =>
                        {
                            // Only "Head" leads on: the first dialogue is closed and the second
                            // riddle is pushed in its place, where "Bark" is the only answer that
                            // unlocks.
                            DialogueController.Instance.CancelDialogue(false, null, true);
                            DialogueController.Instance.PushDialogue(new DialogueNode
                            {
                                dialogueText = new List<string>
                                {
                                    GetText(2),
                                    GetText(3),
                                },
                                responses = new Dictionary<int, Response>()
                                {
                                    {1, new Response { responseText = () =>$"Park", action = () => FailUnlock() } },
                                    {2, new Response { responseText = () =>$"Bark", action = () => Unlock() } },
                                    {3, new Response { responseText = () =>$"Spark", action = () => FailUnlock() } },
                                    {4, new Response { responseText = () =>$"Embark", action = () => FailUnlock() } },
                                }
                            }, null, true);
                        } }
                    },
                    {4, new Response { responseText = () =>$"Tread", action = () => FailUnlock() } },
                }
            }, null, true);
        }
        public void EndInteract(int interactType)
        {
            // Dialogue is cancelled only if this gate opened it, so a stray call leaves other
            // dialogues alone.
            if (interacting)
                DialogueController.Instance.CancelDialogue();

            interacting = false;
        }
        public void Target() { }
        public void UnTarget() { }

        public Transform Transform => transform;
        public InteractionInfo InteractionPoint
        {
            get
            {
                Vector3 standardOffset     = new Vector3(2,      -0.005f, -0.005f);
                Vector3 perspectiveOffset = new Vector3(0, 1.0606602f, -1.0606602f);

                return new InteractionInfo
                {
                    transform = transform,
                    interactionPoint = transform.position + standardOffset + perspectiveOffset,
                    interactionText = new List<string> { { "Investigate" } }
                };
            }
        }

        void Unlock()
        {
            // Deactivating the GameObject hides the gate.
            gameObject.SetActive(false);
            Debug.Log("Unlock nelvari gate");
            // The fourth quest is completed only if it is active, so Unlock called from Initialize
            // on a finished chain just hides the gate.
            if (Player.Instance.QuestList.HasQuest("TheMysteryOfNelvari4Quest"))
            {
                Debug.Log("Unlock nelvari gate: complete quest");
                Player.Instance.QuestList.CompleteQuest("TheMysteryOfNelvari4Quest");
            }

            EndInteract(0);
        }
        void FailUnlock()
        {
            // Reactivating matters when Initialize restores a locked gate.
            gameObject.SetActive(true);
            EndInteract(0);
            // Stamped after EndInteract. When Initialize calls FailUnlock, it overwrites this
            // value with -100 afterwards.
            timeLastTried = Time.time;
        }

        string GetText(int index)
        {
            if (GameSave.Instance.GetProgressIntCharacter("NelvariTree") <= index)
                return lockedText[index];

            return unlockedText[index];
        }

        public void Initialize()
        {
            // A completed fourth quest means the riddle was solved before, so the gate starts
            // hidden; otherwise it is shown.
            if (Player.Instance.QuestList.QuestComplete("TheMysteryOfNelvari4Quest"))
            {
                Unlock();
            }
            else
            {
                FailUnlock();
            }

            // This must come after FailUnlock, which would otherwise stamp the current time and
            // throttle the first attempt.
            timeLastTried = -100;
        }
        public int Order => 100;
    }
}
