/*
 * Plays the throne-room audience with King Minos. It spawns temporary Xyla and Darius, walks the
 * player in, and runs a cinematic camera whose spots are set to the player's zoom. The dialogue
 * branches on whether the player claims to oppose the spell or to surrender Sun Haven. It then
 * hands the camera back, fades out and calls Complete, which moves the quest chain on and removes
 * both temporary NPCs. OnDisable repeats that removal if the scene is disabled before Complete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
  public class ConfrontingDynusCutscene2 : Cutscene
  {
    [SerializeField] CinematicCamera cinCamera;
    [SerializeField] List<PathDescription> _playerPath;
    [SerializeField] NPCAI demonKing, xyla, darius;
    void OnDisable()
    {
      // Only the two spawned NPCs are removed. demonKing is a serialized reference and is left
      // alone.
      if (xyla)
        NPCManager.Instance?.DestroyTemporaryNPC(xyla);
      if (darius)
        NPCManager.Instance?.DestroyTemporaryNPC(darius);
    }
    public override void Complete()
    {
      base.Complete();
      Player.Instance.QuestList.CompleteQuest("ConfrontingDynus2Quest");
      Player.Instance.QuestList.StartQuest("ConfrontingDynus3Quest");
      UIHandler.Instance.ShowAllUI(false);
      if (xyla)
        NPCManager.Instance?.DestroyTemporaryNPC(xyla);
      if (darius)
        NPCManager.Instance?.DestroyTemporaryNPC(darius);
    }
    protected override IEnumerator SceneRoutine()
    {
      // The serialized xyla and darius references are replaced by these spawned copies. This
      // routine places them at (-100, 0, 0) and never moves them.
      xyla = NPCManager.Instance.InstantiateTemporaryNPC("Xyla", new Vector3(-100, 0, 0), "");
      darius = NPCManager.Instance.InstantiateTemporaryNPC("Darius", new Vector3(-100, 0, 0), "");
      // No callback here calls Continue, so the scene does not wait on this walk. The fixed
      // four-second wait below covers it instead.
      Player.Instance.SetFullPath(_playerPath, 4, delegate { Player.Instance.facingDirection = Direction.North; });
      // Copying the player camera's orthographic size into every spot keeps the cinematic view at
      // the player's zoom. For example, a size of 6 makes every spot 6.
      foreach (CameraSpot c in cinCamera.cameraSpots)
        c.zoom = Player.Instance.Camera.orthographicSize;
      cinCamera.gameObject.SetActive(true);
      cinCamera.CameraRoutine();
      yield return new WaitForSeconds(4);
      DialogueController.Instance.SetDefaultBox("King Minos");
      // The first response string matches the first option and the second string the second. Each
      // branch then offers its own follow-up option set, and both sets are the same here.
      yield return DialogueTree("欢迎来到我的王座室，新来者。我是米诺斯，威瑟盖特的恶魔之王。[]你就是我儿子在下水道里发现的那个人。我说得对吗？", new() { ("是的.", null), ("不，那是。。。其他人。 ", null) },
      new() { "很好，你说的是实话。诚实会带你走得更远。XX。 ", "我能看穿你的谎言。XX。你最好对我诚实。 " }, new() { new() { ("你怎么知道我的名字？", null), ("我理解。", null) }, new() { ("你怎么知道我的名字？", null), ("我理解。", null) } });
      yield return DialogueSingle("在这里我什么都知道。不管怎样，你都会明白的。[]现在，你有什么事情呢？", new() { ("我要和迪努斯谈谈。 ", null) });
      bool answer = false;
      // Only the first option sets answer to true. The second sets false explicitly, so the branch
      // below follows the latest choice.
      yield return DialogueSingle("是的，我的顾问Xyla提到了这一点。你是新来的，但却非常渴望见到迪努斯。为什么？", new() { ("我来这里是为了阻止他的黑暗魔咒。", delegate { answer = true; }), ("太阳港想把自己交给迪努斯。", delegate { answer = false; }) });
      // Plays the third entry of the king's AIAnimationTester. It is a one-shot unless that entry
      // is set to loop, and it runs before either branch.
      demonKing.GetComponent<AIAnimationTester>().animations[2].Test();
      if (answer)
      {
        yield return DialogueSingle("你到底为什么要那样做？", new() { ("因为太阳港有危险。 ", null), ("从黑暗中拯救世界", null) });
        yield return DialogueSingleWithResponse("I understand now - you think of yourself as the hero. And why wouldn't you?[]You didn't witness the days of sunlight when families were driven from town to town, traveling in darkness for their own safety. All because they were monsterfolk.[]Monsterfolk are done being blamed for Human problems. Withergate's community will not be lost just because the Humans in Sun Haven are afraid of the dark.", new() { ("This has nothing to do with that.", null), ("I'm sorry for what happened to the monsterfolk. I just want to talk to Dynus.", null) },
        new() { "Regardless, there's nothing you can do to stop the Moon Dragon from casting his spell. He's too powerful to be stopped.", "Regardless, there's nothing you can do to stop the Moon Dragon from casting his spell. He's too powerful to be stopped." });
      }
      else
      {
        yield return DialogueSingle("Why in the world would Sun Haven want to give itself up like that?", new() { ("Because Sun Haven is bankrupt.", null), ("Because Dynus is so powerful.", null) });
        yield return DialogueSingleWithResponse("Mm... Interesting. And what does your guardian, the Sun Dragon, think of this plan?", new() { ("Who cares what he thinks? He's a weakling.", null), ("It was Elios's idea.", null) },
        new() { "I've never seen someone turn against Elios like this... Then again, Sun Haven does seem to be hanging by a thread. Maybe you're telling the truth after all.",
          "Another lie. It's disappointing to see that our newest citizen can't be trusted, even by his own king.[] However, you are a legal citizen of Withergate nonetheless." });
      }
      yield return DialogueSingle("I will let you see Dynus... but only after I'm convinced that your loyalty lies not just with Withergate, but with me.[]If you want to earn my trust, go to the forest south of my city and collect the glorite crystals there. Bring me 10 crystals and I will allow you into Dynus's chambers.", new() { ("Won't that hurt the forest?", null) });
      // The same king animation plays again after the glorite request.
      demonKing.GetComponent<AIAnimationTester>().animations[2].Test();
      yield return DialogueSingle("We've been mining glorite for years already. There's no damage you can do that hasn't already been done.", new() { ("That's horrible!", null), ("Don't you want to save the forest?", null) });
      yield return DialogueSingleNoResponse("Monsterfolk prefer it dark. It makes Withergate feel more like the home it's meant to be.[]Now quit wasting my time. I don't want to see you again unless you've got a bag full of glorite on your back.", true);
      // The cinematic camera is turned off before the player camera resets from its position with
      // 2.5. The fade's Continue then lets Complete run.
      cinCamera.gameObject.SetActive(false);
      Player.Instance.ResetPlayerCamera(cinCamera.transform.position, 2.5f);
      ScenePortalManager.Instance.ScreenFadeInOut(Color.black, 60, Continue);
      yield return WaitForContinue();
      Complete();
    }
  }
}
