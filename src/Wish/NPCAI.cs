/*
 * Interact opens the dialogue tree at node "00", building the tree from _currentCycle when it
 * lacks that node. Update ends the talk once the dialogue controller reports nothing ongoing, and
 * EndTalking fires onEndTalking once. GenerateCycleOnly, GenerateQuestAndCycle, SetOneLinersOnly
 * and the queued quest list each replace _currentCycle. Only some of these rebuild the tree at
 * once. Relationship, dating, marriage, gift day and used-cycle day are all read from the current
 * character's save progress, keyed by NPC name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Wish
{
	/// <summary>
	/// A townsperson that walks its daily path, talks through a dialogue tree built from its current
	/// text cycle, takes gifts, offers and accepts quests, and can be dated and married.
	/// </summary>
	public class NPCAI : AI, IInteractable
	{
		[SerializeField] private string _npcName;
		[SerializeField] private string _title;
		[SerializeField] protected Sprite _bust;
		public Vector2 _bustOffset;
		[SerializeField] private Sprite _npcImage;
		[SerializeField] private bool _romanceable;
		[SerializeField] private bool _shopKeeper;
		[SerializeField] private GameObject _ui;
		[SerializeField] private string _questLocation;

		[Header("Dialogue")]
		[SerializeField] private List<DialogueCycle> _dialogueCycles = new List<DialogueCycle>();
		[SerializeField] private List<TextAsset> _oneLiners = new List<TextAsset>();
		[SerializeField] private List<QuestAsset> _dailyQuests = new List<QuestAsset>();
		[SerializeField] private List<NPCPath> _npcPaths = new List<NPCPath>();

		[Header("Gifts")]
		[SerializeField] private List<ItemData> _lovedGifts = new List<ItemData>();
		[SerializeField] private List<ItemData> _likedGifts = new List<ItemData>();
		[SerializeField] private List<ItemData> _dislikedGifts = new List<ItemData>();
		[SerializeField] private string _lovedGiftResponse = "I love it! Thank you so much!";
		[SerializeField] private string _likedGiftResponse = "Oh, thank you! I like this.";
		[SerializeField] private string _neutralGiftResponse = "Thanks, that's nice of you.";
		[SerializeField] private string _dislikedGiftResponse = "Um... thanks, I guess.";

		/// <summary>
		/// Ids compared with item.ID() in Gift and with ItemData.id in GiftResponse.
		/// </summary>
		private const int ProposalItem = 6107;
		private const int DateItem = 502;

		/// <summary>
		/// When set, Interact pushes this node instead of using the tree.
		/// </summary>
		private DialogueNode _overrideDialogue;
		/// <summary>
		/// Only SetOneLinersOnly sets this and nothing here clears it, so story and quest cycles
		/// stay off from then on.
		/// </summary>
		private bool _oneLinersOnly;
		private List<QuestAsset> _questList;
		private Action _onQuestListComplete;
		/// <summary>
		/// Written by Gift for the two special items and read back by GiftResponse, so Gift must
		/// run first.
		/// </summary>
		private bool _lastSpecialGiftAccepted;
		/// <summary>
		/// Update ignores the frame the talk began on, so a dialogue that has not yet reported as
		/// ongoing does not end the talk at once.
		/// </summary>
		private int _talkFrame;

		public Action onEndTalking;

		public string NPCName => _npcName;
		public string title => _title;
		public Sprite Bust => _bust;
		public Sprite NPCImage => _npcImage;
		public bool _talking { get; private set; }
		public bool canInteract { get; set; } = true;
		public bool watchingPlayer { get; set; }
		public bool Romanceable => _romanceable;
		public bool ShopKeeper => _shopKeeper;
		public bool overrideText => _overrideDialogue != null;
		public bool temporary { get; set; }
		public bool InstantiatedNPC { get; set; }
		public bool CanTurnInQuests { get; set; } = true;
		public string questLocation => _questLocation;
		public TextAsset _currentCycle { get; set; }
		public DialogueTree dialogueTree { get; private set; }
		public NPCPath NPCPath { get; private set; }
		public string QuestToTurnIn => dialogueTree?.questToTurnIn;

		/// <summary>
		/// True only when the stored gift day equals today; with no stored key it is false.
		/// </summary>
		public bool gaveGiftForDay =>
			GameSave.Instance.TryGetProgressIntCharacter("GiftDay" + NPCName, out int day) && day == DayCycle.Day;

		private float Relationship
		{
			get
			{
				// An NPC with no entry reads as 0, and the setter creates the entry.
				return GameSave.CurrentCharacter.Relationships.TryGetValue(NPCName, out float value) ? value : 0f;
			}
			set
			{
				GameSave.CurrentCharacter.Relationships[NPCName] = value;
			}
		}

		private bool Dating => GameSave.Instance.GetProgressBoolCharacter("Dating" + NPCName);
		private bool MarriedToPlayer => GameSave.Instance.GetProgressBoolCharacter("MarriedTo" + NPCName);

		public InteractionInfo InteractionPoint => new InteractionInfo
		{
			transform = transform,
			interactionPoint = transform.position,
			interactionText = new List<string> { "Talk" },
			canInteract = canInteract
		};

		protected override void Awake()
		{
			base.Awake();
			dialogueTree = new DialogueTree
			{
				npc = this,
				QuestIcons = GetComponentInChildren<NPCQuestIcons>(true),
				TextFunction = HandleTextFunction,
				OnEnd = EndTalking
			};
		}

		protected virtual void Update()
		{
			// A conversation ends when the dialogue box closes, whichever node closed it.
			if (_talking && Time.frameCount > _talkFrame && DialogueController.Instance && !DialogueController.Instance.DialogueOnGoing)
			{
				EndTalking();
			}
		}

		protected override void HandleAI()
		{
			if (_talking)
			{
				// While talking, the NPC is held still and base AI is skipped, so it neither paths
				// nor turns.
				targetVelocity = Vector2.zero;
				return;
			}
			base.HandleAI();
			// The NPC turns toward the player only when within 3 units (squared distance under 9)
			// and not pathing.
			if (watchingPlayer && AIState != AIState.Pathing && Player.Instance
				&& ((Vector2)(Player.Instance.transform.position - transform.position)).sqrMagnitude < 9f)
			{
				FacePlayer();
			}
		}

		private void FacePlayer()
		{
			if (!Player.Instance)
			{
				return;
			}
			Vector2 d = Player.Instance.transform.position - transform.position;
			// The larger axis wins and ties go to the vertical axis: d = (2, 2) faces North.
			FacingDirection = Mathf.Abs(d.x) > Mathf.Abs(d.y)
				? (d.x > 0f ? Direction.East : Direction.West)
				: (d.y > 0f ? Direction.North : Direction.South);
		}

		#region Interaction

		public virtual void Interact(int interactType)
		{
			// Ignored while any dialogue is running, so two NPCs never share the box.
			if (!canInteract || _talking || DialogueController.Instance.DialogueOnGoing)
			{
				return;
			}
			_talking = true;
			_talkFrame = Time.frameCount;
			FacePlayer();
			// The TalkedTo flag is set for every started talk, including overrides.
			GameSave.Instance.SetProgressBoolCharacter("TalkedTo" + NPCName, true);
			DialogueController.Instance.SetDialogueBustVisuals(_bust, _bustOffset, NPCName);

			if (_overrideDialogue != null)
			{
				// The override is not cleared here, so it repeats on each talk until
				// CancelDialogueOverride.
				DialogueController.Instance.PushDialogue(_overrideDialogue, EndTalking);
				return;
			}
			// The tree is built lazily; a tree already holding node 00 is reused unchanged.
			if (!dialogueTree.ContainsKey("00"))
			{
				GetDialogueTree();
			}
			dialogueTree.Talk("00", false);
		}

		public void EndInteract(int interactType)
		{
			// The box is cancelled only while this NPC is marked as talking.
			if (_talking && DialogueController.Instance.DialogueOnGoing)
			{
				DialogueController.Instance.CancelDialogue();
			}
			EndTalking();
		}

		private void EndTalking()
		{
			if (!_talking)
			{
				return;
			}
			_talking = false;
			// The callback is cleared before it is invoked, so each subscription fires once and a
			// handler may set a new one.
			Action onEnd = onEndTalking;
			onEndTalking = null;
			onEnd?.Invoke();
		}

		public void Target()
		{
		}

		public void UnTarget()
		{
		}

		public void OpenUI()
		{
			if (!_ui)
			{
				return;
			}
			// Closes the running dialogue before opening the shop window.
			DialogueController.Instance.CancelDialogue(false, null, false);
			UIHandler.Instance.OpenUI(_ui, _ui.transform.parent);
		}

		#endregion

		#region Dialogue

		public void OverrideDialogue(DialogueNode dialogue)
		{
			_overrideDialogue = dialogue;
		}

		public void CancelDialogueOverride()
		{
			_overrideDialogue = null;
		}

		/// <summary>
		/// Rebuilds the dialogue tree from the current text cycle, generating one first if none is set.
		/// </summary>
		public void GetDialogueTree()
		{
			if (!_currentCycle)
			{
				GenerateCycleOnly(false);
			}
			if (_currentCycle)
			{
				dialogueTree.ParseTextAsset(_currentCycle);
			}
			else
			{
				dialogueTree.ResetTree();
			}
		}

		/// <summary>
		/// "Quest Start &lt;name&gt;" starts a quest, "OpenUI" opens the NPC's shop window.
		/// </summary>
		public void HandleTextFunction(string function)
		{
			if (string.IsNullOrWhiteSpace(function))
			{
				return;
			}
			// Splitting on whitespace turns "Quest Start Q" into words[2] = Q. The second word is
			// not checked.
			string[] words = Regex.Split(function.Trim(), "\\s+");
			switch (words[0])
			{
				case "Quest":
					if (words.Length >= 3)
					{
						Player.Instance.QuestList.StartQuest(words[2]);
						// Advancing only changes anything if the quest is in the queued quest
						// list.
						AdvanceQuestList(words[2]);
					}
					break;
				case "OpenUI":
					OpenUI();
					break;
			}
		}

		public void GenerateCycle(bool fromNewDay)
		{
			GenerateCycleOnly(fromNewDay);
			GetDialogueTree();
		}

		/// <summary>
		/// The first story cycle not yet used whose relationship requirement is met, unless one was
		/// already used today or only one-liners are wanted; otherwise a random one-liner.
		/// </summary>
		public void GenerateCycleOnly(bool fromNewDay)
		{
			TextAsset cycle = null;
			if (!_oneLinersOnly && !UsedCycleToday())
			{
				// The list is passed by ref, so the selector may change it.
				cycle = DialogueSelector.GetText(ref _dialogueCycles, NPCName, out DialogueCycle _);
			}
			// Falls back to a random one-liner, or to null when none is set; GetDialogueTree turns
			// null into a reset tree.
			_currentCycle = cycle ? cycle : RandomOneLiner();
		}

		/// <summary>
		/// Gives the NPC a quest cycle for the day when one of its quests can be offered; true if so.
		/// </summary>
		public bool GenerateQuestAndCycle(bool force, bool fromNewDay)
		{
			GenerateCycleOnly(fromNewDay);
			// force bypasses only the daily-use check, not one-liners mode. When false is
			// returned, the cycle chosen by GenerateCycleOnly stays.
			if (_oneLinersOnly || !force && UsedCycleToday())
			{
				return false;
			}
			List<QuestAsset> quests = _dailyQuests.Where(CanOfferQuest).ToList();
			if (quests.Count == 0)
			{
				return false;
			}
			// Picks uniformly, because the int Random.Range excludes its upper bound. The tree is
			// not rebuilt here.
			_currentCycle = quests[UnityEngine.Random.Range(0, quests.Count)].questDialogueText;
			return true;
		}

		private bool UsedCycleToday()
		{
			return GameSave.Instance.TryGetProgressIntCharacter("UsedDialogueCycle" + NPCName, out int day) && day == DayCycle.Day;
		}

		private TextAsset RandomOneLiner()
		{
			// Unity null checks drop missing assets before the random pick.
			List<TextAsset> lines = _oneLiners.Where(text => text).ToList();
			return lines.Count > 0 ? lines[UnityEngine.Random.Range(0, lines.Count)] : null;
		}

		private static bool CanOfferQuest(QuestAsset quest)
		{
			// Quests already held or completed are never offered. Null requirement lists, and null
			// entries within them, count as met.
			if (!quest || !quest.questDialogueText || Player.Instance.QuestList.HasQuestOrCompletedQuest(quest.name))
			{
				return false;
			}
			return (quest.characterProgressRequirements == null || quest.characterProgressRequirements.All(p => !p || GameSave.Instance.GetProgressBoolCharacter(p.progressID)))
				&& (quest.worldProgressRequirements == null || quest.worldProgressRequirements.All(p => !p || GameSave.Instance.GetProgressBoolWorld(p.progressID)));
		}

		public void SetOneLinersOnly()
		{
			_oneLinersOnly = true;
			_currentCycle = RandomOneLiner();
			GetDialogueTree();
		}

		#endregion

		#region Quests

		/// <summary>
		/// Offers the quests one after another through their dialogue texts; onComplete runs once the
		/// last one is taken.
		/// </summary>
		public void SetQuestList(List<QuestAsset> quests, Action onComplete)
		{
			// Null quests are dropped. ToList makes a new list, so later changes to the caller's
			// list have no effect.
			_questList = quests.Where(quest => quest).ToList();
			_onQuestListComplete = onComplete;
			ShowNextListedQuest();
		}

		private void ShowNextListedQuest()
		{
			// If the first quest has no dialogue text, the previous cycle is kept and only the
			// tree is rebuilt.
			if (_questList.Count > 0 && _questList[0].questDialogueText)
			{
				_currentCycle = _questList[0].questDialogueText;
			}
			GetDialogueTree();
		}

		private void AdvanceQuestList(string questName)
		{
			// Names not in the list are ignored; RemoveAll drops every match, duplicates included.
			if (_questList == null || _questList.RemoveAll(quest => quest.name == questName) == 0)
			{
				return;
			}
			if (_questList.Count > 0)
			{
				ShowNextListedQuest();
				return;
			}
			// State is cleared before onComplete runs, so it runs once and may start a new list.
			Action onComplete = _onQuestListComplete;
			_questList = null;
			_onQuestListComplete = null;
			onComplete?.Invoke();
		}

		public void QuestReadyToTurnIn(string questName)
		{
			dialogueTree.QuestReadyToTurnIn(questName);
			// The ready flag is set after the tree's own handler runs.
			dialogueTree.readyToTurnInQuest = true;
		}

		public void QuestNotReadyToTurnIn()
		{
			dialogueTree.QuestNotReadyToTurnIn();
			dialogueTree.readyToTurnInQuest = false;
		}

		#endregion

		#region Relationship

		/// <summary>
		/// Applies a gift: marks the day's gift, changes the relationship by taste, and handles the
		/// date request and proposal items, which are given back when declined.
		/// </summary>
		public void Gift(Item item)
		{
			ItemData data = ItemDatabase.GetItemData(item);
			// The gift day is recorded for every item, accepted or not.
			GameSave.Instance.SetProgressIntCharacter("GiftDay" + NPCName, DayCycle.Day);
			// Rebuilt so the tree offers no second gift today.
			GetDialogueTree();
			int id = item.ID();
			if (id == ProposalItem)
			{
				// A proposal needs a romanceable NPC, dating, a level of at least 75, and the
				// character-wide Married flag still unset.
				_lastSpecialGiftAccepted = Romanceable && Dating && Relationship >= 75f && !GameSave.Instance.GetProgressBoolCharacter("Married");
				if (_lastSpecialGiftAccepted)
				{
					Player.Instance.QuestList.StartQuest(NPCName + "MarriageQuest");
				}
			}
			else if (id == DateItem)
			{
				// A date needs a level of at least 50 and neither dating nor marriage to the
				// player yet.
				_lastSpecialGiftAccepted = Romanceable && !Dating && !MarriedToPlayer && Relationship >= 50f;
				if (_lastSpecialGiftAccepted)
				{
					DatePlayer();
				}
			}
			else
			{
				// Ordinary gifts return here; only the two special items reach the give-back
				// below.
				AddRelationship(GiftValue(data));
				return;
			}
			if (!_lastSpecialGiftAccepted)
			{
				// A refused special item is added back to the inventory by id.
				Player.Instance.Inventory.AddItem(id);
			}
		}

		public string GiftResponse(ItemData giftItemData, out bool accepted)
		{
			// Null item data uses id 0 and falls through to the ordinary taste checks.
			int id = giftItemData ? giftItemData.id : 0;
			if (id == ProposalItem)
			{
				accepted = _lastSpecialGiftAccepted;
				return accepted ? "Yes! Of course I'll marry you!" : "I'm sorry... I'm not ready for that.";
			}
			if (id == DateItem)
			{
				accepted = _lastSpecialGiftAccepted;
				return accepted ? "I'd love to go out with you!" : "That's sweet, but I'd rather stay friends for now.";
			}
			// The loved and liked texts are tested first, so an item in both the loved and
			// disliked lists gets the loved text with accepted false.
			accepted = !_dislikedGifts.Contains(giftItemData);
			if (_lovedGifts.Contains(giftItemData))
			{
				return _lovedGiftResponse;
			}
			if (_likedGifts.Contains(giftItemData))
			{
				return _likedGiftResponse;
			}
			return accepted ? _neutralGiftResponse : _dislikedGiftResponse;
		}

		private float GiftValue(ItemData data)
		{
			if (_lovedGifts.Contains(data))
			{
				return 2f;
			}
			if (_likedGifts.Contains(data))
			{
				return 1f;
			}
			// Loved gives +2, liked +1, disliked -1 and anything else +0.5, tested in that order.
			return _dislikedGifts.Contains(data) ? -1f : 0.5f;
		}

		public void AddRelationship(float amount)
		{
			AddRelationship(amount, 0f);
		}

		/// <summary>
		/// Romance counts only for romanceable NPCs. The level is capped at 50 (10 hearts), 75 while
		/// dating and 100 when married, and never drops below 0. The hearts pop-up shows the change.
		/// </summary>
		public void AddRelationship(float amount, float romance)
		{
			float cap = MarriedToPlayer ? 100f : Dating ? 75f : 50f;
			float change = amount + (Romanceable ? romance : 0f);
			int before = (int)Relationship;
			// The upper bound is the larger of the cap and the current level, so gains stop at the
			// cap but a level already above it is not cut: at 60 with cap 50, +5 stays 60 and -5
			// gives 55.
			Relationship = Mathf.Clamp(Relationship + change, 0f, Mathf.Max(cap, Relationship));
			int after = (int)Relationship;
			// Levels are compared as whole numbers: 9.8 to 10.3 shows one level up, while 10.1 to
			// 10.9 shows nothing.
			if (RelationshipHUD.Instance && after < before)
			{
				RelationshipHUD.Instance.SubtractRelationshipLevel(before, before - after);
			}
			else if (RelationshipHUD.Instance && after > before)
			{
				RelationshipHUD.Instance.AddRelationshipLevel(before, after - before);
			}
			// Emote runs on any positive change, even one the cap absorbed.
			if (change > 0f && Graphics)
			{
				Emote(true);
			}
		}

		public void DatePlayer()
		{
			GameSave.Instance.SetProgressBoolCharacter("Dating" + NPCName, true);
		}

		public void MarryPlayer()
		{
			// Married is set for the character as a whole, MarriedTo only for this NPC, and dating
			// ends.
			GameSave.Instance.SetProgressBoolCharacter("Married", true);
			GameSave.Instance.SetProgressStringCharacter("MarriedWith", NPCName);
			GameSave.Instance.SetProgressBoolCharacter("MarriedTo" + NPCName, true);
			GameSave.Instance.SetProgressBoolCharacter("Dating" + NPCName, false);
			GenerateCycle(false);
		}

		/// <summary>
		/// Back to friends: dating ends and the relationship falls to the friendship cap.
		/// </summary>
		public void PlatonicPlayer()
		{
			GameSave.Instance.SetProgressBoolCharacter("Dating" + NPCName, false);
			// This only lowers the level: 40 stays 40, while 70 becomes 50.
			Relationship = Mathf.Min(Relationship, 50f);
			GenerateCycle(false);
		}

		#endregion

		#region Paths

		/// <summary>
		/// Picks today's path: the highest-priority one whose character and world progress tokens
		/// (such as DayA/DayB) are all set.
		/// </summary>
		public void GeneratePath()
		{
			NPCPath = null;
			foreach (NPCPath path in _npcPaths)
			{
				// Only a strictly higher priority replaces the current path, so on equal priority
				// the first listed path is kept. If no path matches, NPCPath stays null.
				if (!path || NPCPath && path.priority <= NPCPath.priority)
				{
					continue;
				}
				bool character = path.characterProgressTokens == null || path.characterProgressTokens.All(p => !p || GameSave.Instance.GetProgressBoolCharacter(p.progressID));
				bool world = path.worldProgressTokens == null || path.worldProgressTokens.All(p => !p || GameSave.Instance.GetProgressBoolWorld(p.progressID));
				if (character && world)
				{
					NPCPath = path;
				}
			}
		}

		#endregion
	}
}
