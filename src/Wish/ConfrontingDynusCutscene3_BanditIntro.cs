/*
 * Runs the bandit encounter at the crystal site, where the player either pays or fights the
 * bandits listed in `bandits`. Start settles the "CollectedWithergateCrystals" progress flag from
 * the quest state and the count of item 21006. If the flag is set, the bandits are hidden. If not,
 * the saved flags for this cutscene and for "ConfrontingDynusCutscene4" are cleared so both can
 * play again. SceneRoutine runs two dialogue nodes and stores the chosen reply in a local. That
 * reply decides whether the bandits turn hostile or drop ten pickups of item 21006 and walk off.
 * The static multipart flags set here are cleared in OnDisable.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TinyGiantStudio.Text;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    /// <summary>
    /// Scene-placed cutscene. Every entry in `bandits` is hidden or driven by this class, and entry
    /// 0 is also where the pickups spawn in the payment branch.
    /// </summary>
    public class ConfrontingDynusCutscene3_BanditIntro : Cutscene
    {
        [SerializeField]
        private List<NPCAI> bandits;

        [SerializeField]
        private List<PathDescription> _playerPath;

        /// <summary>
        /// Resets both static cutscene flags that SceneRoutine sets, so leaving the scene does not
        /// leave them on.
        /// </summary>
        private void OnDisable()
        {
            WithinMultipartCutscene = false;
            InInstancedCustcene = false;
        }

        /// <summary>
        /// Order matters here. The "missing items" check runs after the "quest complete" check, so
        /// when both conditions hold the flag ends up false. For example, a player who holds the
        /// quest but only 7 of item 21006 has the flag cleared, and the bandits stay visible.
        /// </summary>
        private void Start()
        {
            if (Player.Instance.QuestList.QuestComplete("ConfrontingDynus3Quest"))
            {
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("CollectedWithergateCrystals", true);
            }

            if (!Player.Instance.Inventory.HasEnough(21006, 10) && Player.Instance.QuestList.HasQuest("ConfrontingDynus3Quest"))
            {
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("CollectedWithergateCrystals", false);
            }

            if (SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter("CollectedWithergateCrystals"))
            {
                foreach (var bandit in bandits)
                {
                    bandit.gameObject.SetActive(false);
                }
            }
            else
            {
                // Clearing both cutscene flags lets this intro and the follow-up exit cutscene run
                // again while the crystals are still uncollected.
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("ConfrontingDynusCutscene3", false);
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("ConfrontingDynusCutscene4", false);
            }

            // Stamps each bandit with the scene that is active when Start runs.
            foreach (var b in bandits)
            {
                b.Scene = ScenePortalManager.ActiveSceneName;
            }
        }

        public override void Complete()
        {
            base.Complete();
            UIHandler.Instance.ShowAllUI();
        }

        /// <summary>
        /// Raises the static multipart and instanced flags before anything else, then moves the
        /// player into place. The player path runs on its own, and the routine only waits a fixed
        /// 0.2 s plus 0.8 s rather than waiting for the path to finish.
        /// </summary>
        protected override IEnumerator SceneRoutine()
        {
            Cutscene.WithinMultipartCutscene = true;
            Cutscene.InInstancedCustcene = true;

            // The quest progress step is set only if the player holds the quest, so replays
            // without it skip this.
            if (Player.Instance.QuestList.HasQuest("ConfrontingDynus3Quest"))
            {
                Player.Instance.QuestList.GetQuest("ConfrontingDynus3Quest").SetProgress("investigate");
            }

            yield return new WaitForSeconds(0.2f);

            Player.Instance.SetFullPath(this._playerPath, 5f, () =>
            {
                Player.Instance.facingDirection = Direction.North;
            });

            yield return new WaitForSeconds(0.8f);
           
            #region Dialogue

            DialogueController.Instance.ResetDialogue();
            DialogueController.Instance.SetDefaultBox("");

            // Both replies in this node have no action, so whichever the player picks only
            // advances the dialogue through Continue.
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "You've got to be kidding me... You again??[]Look kid, there's nothing you can do to stop me from taking the crystals this time. You got yours last time, now it's my turn.[]And don't start with all of that \"livelihood of the forest\" stuff. Look around you - this forest is all out of livelihood!\t"
                },

                responses = new Dictionary<int, Response>
                {

                    { 1, new Response { responseText = ()=> "I need that crystal so I can stop the Moon Dragon." } },
                    { 2, new Response { responseText = ()=> "I'm here on a job for the Demon King." } }
                }
            }, new UnityAction(Continue), false, false);

            yield return WaitForContinue();
            yield return new WaitForSeconds(0.6f);

            // Captured by the response lambdas below. It stays 0 unless a reply with an action is
            // chosen.
            var response = 0;
            var fight = false;
            // The pay option is enabled only when the current world holds at least 5000 coins.
            // Choosing it records 2 and deducts 5000 through AddMoney(-5000, true).
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "Yeah right, and I'm king of the Elves over here. Try another excuse kid, maybe the next one will work!",
                },

                responses = new Dictionary<int, Response>
                {
                    { 2, new Response { responseText = ()=> "(Pay 5000 gold) You're sure I can't... persuade you again?", action = new UnityAction(() => {response = 2; Player.Instance.AddMoney(-5000, true); }), enabled = SingletonBehaviour<GameSave>.Instance.CurrentWorld.coins >= 5000 } },
                    { 3, new Response { responseText = ()=> "(Fight) I don't plan on convincing you to leave. I plan on making you!", action = new UnityAction(() => {response = 3;  }) } }
                }
            }, new UnityAction(Continue), false, false);

            yield return WaitForContinue();

            // Only 3 sets `fight`. Any other value, including 0 when no action ran, falls through
            // to the non-fight branch and drops the crystals.
            switch (response)
            {
                case 2:
                    {
                        DialogueController.Instance.PushDialogue(new DialogueNode
                        {
                            dialogueText = new List<string>
                            {
                                "I... well that's a lot of gold there... but...[]*sigh* All right, you got me. I can't say no to a fat wallet. Take the crystals and leave me alone.[]I'm washed up. Forget the Western Region, I'm headed east. You'll never hear from me again, I can promise you that."
                            },
                        }, new UnityAction(Continue), true, false);
                        yield return WaitForContinue();
                        break;
                    }
                   
                case 3:
                    {
                        DialogueController.Instance.PushDialogue(new DialogueNode
                        {
                            dialogueText = new List<string>
                            {
                                "You asked for it - this time, I came prepared to defend myself. I was expecting monsters, but I'll take you on instead, kid!"
                            },
                        }, new UnityAction(Continue), true, false);
                        fight = true;
                        yield return WaitForContinue();
                        break;
                    }
            }

            #endregion

            // In the fight branch, each bandit is set free to move and chases the player. Complete
            // is still called right after, so the cutscene ends while the chase is under way.
            if (fight)
            {
                foreach (var bandit in bandits)
                {
                    bandit.CanMove = true;
                    bandit.SetChaseTarget(Player.Instance.transform);
                    bandit.SetAIState(AIState.Chase);
                }
            }
            else
            {
                // Spawns ten single-unit pickups of item 21006 at the position of the first
                // bandit. This needs `bandits` to be non-empty.
                for (int j = 0; j < 10; j++)
                {
                    Pickup pickup = Pickup.Spawn(this.bandits[0].transform.position.x, this.bandits[0].transform.position.y, this.bandits[0].transform.position.z, 21006, 1, false, 0.4f, Pickup.BounceAnimation.Normal, 0.3f, 250f, true);
                    // Each pickup gets a handler appended to its existing OnReachedPlayer
                    // delegate. The handler sets the collected flag once the inventory holds 10 of
                    // the item. Starting from none, only the tenth arrival sets it.
                    pickup.OnReachedPlayer = (UnityAction)Delegate.Combine(pickup.OnReachedPlayer, new UnityAction(() =>
                    {
                        if (Player.Instance.Inventory.HasEnough(21006, 10))
                        {
                            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("CollectedWithergateCrystals", true);
                        }
                    }));
                }

                // Each bandit walks from where it stands to two fixed world points.
                foreach (var bandit in bandits)
                {
                    bandit.CanMove = true;
                    bandit.SetFullPath(new List<PathDescription>()
                        {
                        new PathDescription { location = bandit.transform.position },
                        new PathDescription { location = new Vector2(186.5833f, 178.0731f) },
                        new PathDescription { location = new Vector2(186.5833f, 218.0731f) },
 
                    });

                    // Turning off the "Damage" child and every Collider2D means the leaving
                    // bandits stop colliding with the player.
                    bandit.transform.Find("Damage").gameObject.SetActive(false);
                    foreach (var c in bandit.GetComponents<Collider2D>())
                    {
                        c.enabled = false;
                    }
                }
            }
             
            Complete();
        }
    }

}
