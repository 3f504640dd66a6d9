/*
 * Plays the bandits' surrender after the fight. It runs one dialogue node, then drops ten pickups
 * of item 21006 from the first bandit's position, and sets the "CollectedWithergateCrystals" flag
 * once the player holds 10 of that item. Each bandit then walks to two fixed points with its
 * "Damage" child and colliders turned off. After a 1.5 s pause the routine calls Complete, which
 * restores the UI and clears the static multipart flag.
 */
using Coffee.UIEffects;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Wish
{
    public class ConfrontingDynusCutscene4_BanditExit : Cutscene
    {
        [SerializeField]
        private List<NPCAI> bandits;

        /// <summary>
        /// Clears WithinMultipartCutscene, the flag the intro cutscene raised, so the two-part
        /// sequence ends here.
        /// </summary>
        public override void Complete()
        {
            base.Complete();
            UIHandler.Instance.ShowAllUI();

            Cutscene.WithinMultipartCutscene = false;
        }

        protected override IEnumerator SceneRoutine()
        {

            UIHandler.Instance.HideAllUI(false, true);


            #region Dialogue
            DialogueController.Instance.ResetDialogue();
            DialogueController.Instance.SetDefaultBox("");

            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "Sheesh, have you been working out or what? All right, all right, you got me. Take the crystals.[]I'm washed up. Forget the Western Region, I'm headed east. You'll never hear from me again, I can promise you that."
                },
            }, new UnityAction(Continue), false, false);

            yield return WaitForContinue();

            #endregion
 
            // Spawn and collection logic matches the intro's payment branch. Ten pickups come from
            // `bandits[0]`, so the list must not be empty.
            for (int j = 0; j < 10; j++)
            {
                Pickup pickup = Pickup.Spawn(this.bandits[0].transform.position.x, this.bandits[0].transform.position.y, this.bandits[0].transform.position.z, 21006, 1, false, 0.4f, Pickup.BounceAnimation.Normal, 0.3f, 250f, true);
                // Appended to any existing handler. The flag is set only once the inventory count
                // reaches 10.
                pickup.OnReachedPlayer = (UnityAction)Delegate.Combine(pickup.OnReachedPlayer, new UnityAction(() =>
                {
                    if (Player.Instance.Inventory.HasEnough(21006, 10))
                    {
                        SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("CollectedWithergateCrystals", true);
                    }
                }));
            }
 
            // Unlike the intro, CanMove is not set here before the path is assigned.
            foreach (var bandit in bandits)
            {

                bandit.SetFullPath(new List<PathDescription>()
                {
                        new PathDescription { location = bandit.transform.position },
                        new PathDescription { location = new Vector2(186.5833f, 178.0731f) },
                        new PathDescription { location = new Vector2(186.5833f, 218.0731f) },

                    });

                bandit.transform.Find("Damage").gameObject.SetActive(false);
                foreach (var c in bandit.GetComponents<Collider2D>())
                {
                    c.enabled = false;
                }
            }

            // Gives the bandits 1.5 s to start walking before Complete restores the UI.
            yield return new WaitForSeconds(1.5f);

            Complete();
        }
    }

}
