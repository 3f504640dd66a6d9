/*
 * Plays the scene where a temporary Cordelia escorts the player to the king. It spawns her, runs
 * dialogue, and walks both characters along their serialized paths while optional chatter plays.
 * It then moves them into the scene named by Cordelia's last path point, fades out and calls
 * Complete. Complete advances the quest chain and removes Cordelia, and OnDisable also removes her
 * if the scene is disabled first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
  public class ConfrontingDynusCutscene1 : Cutscene
  {
    [SerializeField] List<PathDescription> playerPath;
    [SerializeField] List<PathDescription> cordeliaPath;
    NPCAI cordelia;
    void OnDisable()
    {
      // The Unity truth test skips cleanup when Cordelia was never spawned.
      if (cordelia)
        NPCManager.Instance?.DestroyTemporaryNPC(cordelia);
    }
    public override void Complete()
    {
      base.Complete();
      UIHandler.Instance.ShowAllUI(false);
      Player.Instance.QuestList.CompleteQuest("ConfrontingDynus1Quest");
      Player.Instance.QuestList.StartQuest("ConfrontingDynus2Quest");
      if (cordelia)
        NPCManager.Instance?.DestroyTemporaryNPC(cordelia);
    }
    protected override IEnumerator SceneRoutine()
    {
      // Both characters start at index 0 of their paths, so each list needs at least one entry.
      cordelia = NPCManager.Instance.InstantiateTemporaryNPC("Cordelia", cordeliaPath[0].location, "");
      cordelia.FacingDirection = Direction.South;
      Player.Instance.SetPosition(playerPath[0].location);
      Player.Instance.facingDirection = Direction.North;
      yield return new WaitForSeconds(0.7f);
      DialogueController.Instance.SetDialogueBustVisuals(cordelia.Bust, cordelia.NPCName, false);
      yield return DialogueSingle("Ew, it's you again. I hope you've bathed since I caught you climbing out of the sewer, but from the smell of you I'd guess you haven't.[]Only citizens are allowed to see the castle. Did the guard let you past? I'll have his head for this...", new List<(string, UnityEngine.Events.UnityAction)>() { ("I have an apartment, so I'm a citizen now.", null) });
      yield return DialogueSingleNoResponse("Is that so? Flemmett needs to raise his standards...[]Fine then. You were asking to see King Minos, correct?");
      // Both walks run while the dialogue below plays. Each calls Continue when it ends, and the
      // player's callback also restores the facings set above.
      cordelia.SetFullPath(cordeliaPath, delegate { Continue(); });
      Player.Instance.SetFullPath(playerPath, 2.1f, delegate { Continue(); Player.Instance.facingDirection = Direction.North; cordelia.FacingDirection = Direction.South; });
      bool saidSomething = false;
      // The later lines play only while the player keeps picking the talkative first option.
      // Choosing silence skips the rest.
      yield return DialogueSingle("我带你去见他。路上别跟我说话", new() { ("这座城堡真了不起。 ", delegate { saidSomething = true; }), ("<i>(Say nothing.)</i>", null) });
      if (saidSomething)
      {
        saidSomething = false;
        yield return DialogueSingle("Ugh...", new() { ("你在这里做什么？", delegate { saidSomething = true; }), ("<i>(Say nothing.)</i>", null) });
      }
      if (saidSomething)
      {
        saidSomething = false;
        yield return DialogueSingleNoResponse("我的工作是陪伴像你这样不听话的讨厌的家伙。我当然没有更好的事可做了。 ", true);
      }
      yield return WaitForContinue();
      // The player lands two units west of Cordelia's last point, so for (10, 5) the player
      // arrives at (8, 5). The fourth-argument callback places Cordelia there facing West and
      // turns the player East, so they face each other.
      ScenePortalManager.Instance.ChangeScene(cordeliaPath[^1].location + new Vector2(-2, 0), cordeliaPath[^1].sceneToLoadString, Continue, delegate
      {
        cordelia.transform.position = cordeliaPath[^1].location;
        cordelia.Scene = cordeliaPath[^1].sceneToLoadString;
        cordelia.FacingDirection = Direction.West;
        Player.Instance.facingDirection = Direction.East;
      }, delegate { }, true);
      yield return WaitForContinue();
      yield return DialogueSingleNoResponse("The king is through this door. Try not to act like a complete fool.", true);
      ScenePortalManager.Instance.ScreenFadeInOut(Color.black, 60, Continue);
      yield return WaitForContinue();
      Complete();
    }
  }
}
