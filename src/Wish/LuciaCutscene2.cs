/*
 * Runs after the house is placed. It fades the screen, puts the player just below the newest
 * house's portal, walks them up to it and loads the matching interior scene. Complete then
 * re-enables the UI and clears the multipart-cutscene flag. Every step waits on Continue.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Wish
{
    public class LuciaCutscene2 : Cutscene
    {
        public override void Complete()
        {
            base.Complete();
            
            SingletonBehaviour<GameManager>.Instance.EnableUI(false);
            WithinMultipartCutscene = false;
        }

        protected override IEnumerator SceneRoutine()
        {
            // Continue is passed as the fade callback, so positioning waits for the fade.
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60f, Continue);

            yield return WaitForContinue();
            
            // Converts the house count to a zero-based index capped at 7. For example, 3 houses
            // gives index 2 and "Tier1House2", and 12 houses gives 7. The count must be at least 1
            // for the index to be valid.
            var houseNumber = Mathf.Min(SingletonBehaviour<GameSave>.Instance.GetProgressIntWorld("HousesPlaced") - 1, 7);
            
            // The player starts 3 units below the portal and the path ends 1 unit below it, a
            // 2-unit walk north.
            Player.Instance.SetPosition(SingletonBehaviour<GameSave>.Instance.CurrentWorld.HousePortalSpots[houseNumber].ToVector2() + new Vector2(0, -3));
            var playerPath = new List<PathDescription>();
            var sceneToLoad = "Tier1House" + houseNumber;
            playerPath.Add(new PathDescription
            {
                location = Player.Instance.transform.position,
                teleport = false
            });
            playerPath.Add(new PathDescription
            {
                location = SingletonBehaviour<GameSave>.Instance.CurrentWorld.HousePortalSpots[houseNumber].ToVector2() + new Vector2(0, -1),
                teleport = false
            });
            // Stored before the scene change so that it is already set when the interior loads.
            ScenePortalSpot.playerHouseNumber = houseNumber;

            // After 0.3 seconds the player walks the two-point path. On arrival the interior scene
            // loads with the player at (48, 64.75).
            DOVirtual.DelayedCall(0.3f, () =>
            {
                Player.Instance.SetFullPath(playerPath, 2.5f, () =>
                {
                    SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector2(48f, 64.75f), sceneToLoad, () =>
                    {
                        Continue();
                    }, null, () =>
                    {
                        // Turns off the light that the first cutscene switched on, and faces the
                        // player north inside the house.
                        Player.Instance.transform.Find("Point Light").gameObject.SetActive(false);
                        Player.Instance.facingDirection = Direction.North;
                    });
                });

            });
            
            yield return WaitForContinue();
            
            Complete();
        }
    }
}
