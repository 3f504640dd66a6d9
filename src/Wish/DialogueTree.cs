/*
 * Builds an NPC's branching conversation from a text asset and runs it. ParseTextAsset reads
 * Dialogue, Response and Option lines, and each End marker hands the collected chunk to AddChunk.
 * AddChunk turns the chunk into DialogueNode entries in the shared tree, keyed by chunk number
 * plus a suffix. Each response is a closure that calls Talk with the next key, so control moves
 * from node to node until a key is missing and OnEnd fires. Quest turn-in state is set by
 * QuestReadyToTurnIn, checked by Talk before node "00" is shown, and cleared by CompleteQuest.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Events;
namespace Wish {
	public class DialogueTree {
		/// <summary>
		/// Talk only offers a quest turn-in when this is true and the requested key is "00".
		/// </summary>
		public bool readyToTurnInQuest;
		/// <summary>
		/// Set by QuestReadyToTurnIn, then cleared to "" and then null after completion; null and
		/// blank both mean no quest is pending.
		/// </summary>
		public string questToTurnIn;
		public UnityAction<string> TextFunction;
		public UnityAction OnEnd;
		/// <summary>
		/// Reply lines for the gift node; one is picked at random, except that two item IDs get
		/// fixed replies instead.
		/// </summary>
		private static readonly List<string> giftOptions = new List<string> {
			"No problem.",
			"No sweat.",
			"Anytime!",
			"My pleasure.",
			"You bet!",
			"It's the least I could do.",
			"Don't mention it!",
			"You're welcome."
		};
		public UnityAction onQuestTurnIn;
		public UnityAction onQuestComplete;
		/// <summary>
		/// Keys are the chunk number plus a suffix, such as "00" for chunk 0's main node or "12b";
		/// the fixed keys "Services" and "ConfirmDivorce" are also stored here.
		/// </summary>
		private Dictionary<string, DialogueNode> tree = new Dictionary<string, DialogueNode>();

		/// <summary>
		/// Overwritten by each option that carries a function, so after parsing it reflects the
		/// last such option.
		/// </summary>
		public string CurrentQuest { get; private set; }

		public NPCAI npc { get; set; }

		public NPCQuestIcons QuestIcons { get; set; }

		/// <summary>
		/// Reading a missing key throws; Talk checks ContainsKey before it reads.
		/// </summary>
		public DialogueNode this[string i] {
			get { return tree[i]; }
			set { tree[i] = value; }
		}

		/// <summary>
		/// Uses Add, so a key that already exists throws instead of replacing the node.
		/// </summary>
		public void AddNode(string name, DialogueNode dialogueNode) {
			tree.Add(name, dialogueNode);
		}

		public void ResetTree() {
			CurrentQuest = "";
			tree.Clear();
		}

		public bool ContainsKey(string key) {
			return tree.ContainsKey(key);
		}

		public void ParseTextAsset(TextAsset text) {
			ResetTree();
			// Because the lone "\r" alternative matches before "\r\n", a CRLF ending splits into
			// two pieces and leaves an empty string, which the next check skips.
			string[] lines = Regex.Split(text.text, "\n|\r|\r\n");
			string dialogue = "";
			Dictionary<string, string> responses = new Dictionary<string, string>();
			Dictionary<string, (string text, string function, bool permanent)> options = new Dictionary<string, (string text, string function, bool permanent)>();
			int chunk = 0;
			foreach (string line in lines) {
				if (line == "") {
					continue;
				}
				// For example, "Option1a::Sure::Quest x Name" gives the key part "Option1a", the
				// shown text "Sure" and the function "Quest x Name".
				string[] parts = Regex.Split(line, "::|//");
				if (parts.Length >= 2) {
					if (parts[0].Contains("Dialogue")) {
						dialogue = parts[1];
					} else if (parts[0].Contains("Response")) {
						// "Response1a" becomes the key "1a"; a repeated key within one chunk
						// throws, because the dictionaries are only cleared at End.
						responses.Add(Regex.Replace(parts[0], "Response|::", ""), parts[1]);
					} else if (parts[0].Contains("Option")) {
						// Strips the markers from the key, so "Option(Permanent)2" becomes "2" and
						// "Option1a" becomes "1a".
						string optionKey = Regex.Replace(parts[0], "Option|::|\\(|\\)|Permanent", "");
						bool permanent = parts[0].Contains("Permanent");
						string function = "";
						if (parts.Length >= 3) {
							function = parts[2];
							string quest;
							bool isQuest = CheckForQuest(function, out quest);
							// A quest whose progress flag is already set leaves CurrentQuest
							// blank, and that quest option is then dropped.
							CurrentQuest = !SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter(quest) ? quest : "";
							// A quest option is shown with the quest sprite only while its quest
							// is unfinished; a finished quest option is not added at all.
							if (isQuest && CurrentQuest != "") {
								options.Add(optionKey, ("<sprite=\"quest_assets\" index=0>" + parts[1], function, permanent));
							} else if (!isQuest) {
								options.Add(optionKey, (parts[1], function, permanent));
							}
						} else {
							options.Add(optionKey, (parts[1], function, permanent));
						}
					}
				}
				// End is tested on the first part whatever the part count, so a bare "End" line
				// closes the chunk. The dialogue variable is not reset, so a later chunk without a
				// Dialogue line reuses the earlier text.
				if (parts[0].Contains("End")) {
					AddChunk(text, chunk, dialogue, responses, options);
					options.Clear();
					responses.Clear();
					chunk++;
				}
			}
		}

		private void AddChunk(TextAsset text, int chunk, string dialogue, Dictionary<string, string> responses, Dictionary<string, (string text, string function, bool permanent)> options) {
			List<(string text, string function, bool permanent)> mainOptions = new List<(string text, string function, bool permanent)>();
			List<(string text, string function, bool permanent)> optionsA = new List<(string text, string function, bool permanent)>();
			List<(string text, string function, bool permanent)> optionsB = new List<(string text, string function, bool permanent)>();
			List<(string text, string function, bool permanent)> optionsC = new List<(string text, string function, bool permanent)>();
			foreach (KeyValuePair<string, (string text, string function, bool permanent)> option in options) {
				// Keys without a letter, such as "1", become main options. Lettered keys are
				// grouped by digit: "1a" goes to A, "2b" to B, and any other lettered key to C.
				if (!option.Key.Contains("a") && !option.Key.Contains("b") && !option.Key.Contains("c")) {
					mainOptions.Add(option.Value);
				} else if (option.Key.Contains("1")) {
					optionsA.Add(option.Value);
				} else if (option.Key.Contains("2")) {
					optionsB.Add(option.Value);
				} else {
					optionsC.Add(option.Value);
				}
			}

			Dictionary<int, Response> mainResponses = new Dictionary<int, Response>();
			Dictionary<int, Response> responsesA = BuildSubResponses(optionsA, text, chunk, 1);
			Dictionary<int, Response> responsesB = BuildSubResponses(optionsB, text, chunk, 2);
			Dictionary<int, Response> responsesC = BuildSubResponses(optionsC, text, chunk, 3);

			for (int i = 0; i < mainOptions.Count; i++) {
				(string text, string function, bool permanent) option = mainOptions[i];
				// The loop variable is copied so that each closure keeps its own index rather than
				// the final value of i.
				int index = i;
				mainResponses.Add(index, new Response {
					responseText = () => option.text,
					action = () => {
						// A non-permanent option removes itself from the chunk's main node, so it
						// is offered only once.
						if (!option.permanent) {
							tree[chunk + "0"].responses.Remove(index);
						}
						// With no group-A sub-options, picking a main option marks this asset as
						// used and records the day; otherwise the sub-option actions do that
						// marking.
						if (optionsA.Count <= 0) {
							SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter(text.name, true);
							SingletonBehaviour<GameSave>.Instance.SetProgressIntCharacter("UsedDialogueCycle" + npc.NPCName, DayCycle.Day);
						}
						// Option index i leads to key chunk+(i+1); for example, chunk 0, index 1
						// goes to "02". If that node is missing, Talk ends the conversation.
						Talk(chunk + (index + 1).ToString(), true);
						npc?.HandleTextFunction(option.function);
					}
				});
			}

			if (npc != null && npc.Romanceable && !npc.gaveGiftForDay && !npc.overrideText) {
				UnityAction endGifting = () => {
					Player.Instance.RemovePauseObject("gifting");
					OnEnd?.Invoke();
				};
				UnityAction<Item> onGiftChosen = item => {
					// An invalid item only lifts the gifting pause; OnEnd is not invoked on this
					// path.
					if (!ItemDatabase.ValidID(item.ID())) {
						Player.Instance.RemovePauseObject("gifting");
						return;
					}
					ItemData giftItemData = ItemDatabase.GetItemData(item);
					npc.Gift(item);
					bool accepted;
					string giftDialogue = npc.GiftResponse(giftItemData, out accepted);
					string reply = giftOptions[UnityEngine.Random.Range(0, giftOptions.Count)];
					if (item.ID() == 6107) {
						reply = accepted ? "I can't wait!" : "Its okay, maybe next time.";
					}
					if (item.ID() == 502) {
						reply = accepted ? "Sweet." : "Awww shucks...";
					}
					// The gift reply node is pushed after a 0.35 second delay, with the delay
					// running independent of time scale.
					DOVirtual.DelayedCall(0.35f, () => {
						DialogueNode giftNode = new DialogueNode {
							dialogueText = new List<string> { giftDialogue },
							responses = new Dictionary<int, Response> {
								{ 1, new Response { responseText = () => reply, action = endGifting } },
								{ 2, new Response { responseText = () => "See ya!", action = endGifting } }
							}
						};
						DialogueController.Instance.PushDialogue(giftNode, null, true, true);
					}, true);
				};
				mainResponses.Add(9, new Response {
					responseText = () => "Give gift",
					action = () => {
						Player.Instance.AddPauseObject("gifting");
						UIHandler.Instance.OpenInventory(0);
						Player.Instance.PlayerInventory.SetGiftingMode(true, onGiftChosen);
					}
				});
				// The farewell is added only when there are at most three entries. Two options
				// plus the gift entry makes three, so it is added; three options plus the gift
				// entry makes four, so it is skipped.
				if (mainResponses.Count <= 3) {
					mainResponses.Add(10, new Response {
						responseText = () => "See ya!",
						action = () => OnEnd?.Invoke()
					});
				}
			} else if (npc != null && npc.ShopKeeper) {
				// One shopkeeper gets a services menu with shop and divorce choices instead of the
				// plain shop entry.
				if (npc.NPCName.Equals("Bernard")) {
					// Assigned through the indexer, so re-adding this node for each chunk
					// overwrites it instead of throwing as AddNode would.
					tree["Services"] = new DialogueNode {
						dialogueText = new List<string> { "This is what I got for you." },
						responses = new Dictionary<int, Response> {
							{ 0, new Response {
								responseText = () => " <sprite=\"gold_icon\" index=0> What are you selling?",
								action = () => npc.HandleTextFunction("OpenUI none")
							} },
							{ 1, new Response {
								responseText = () => "I'd like to divorce my spouse.",
								action = () => Talk("ConfirmDivorce", true)
							} }
						}
					};
					tree["ConfirmDivorce"] = new DialogueNode {
						dialogueText = new List<string> { "Are you sure you want to get a divorce?" },
						responses = new Dictionary<int, Response> {
							{ 0, new Response {
								responseText = () => "I'm sure.",
								action = () => {
									string spouse = SingletonBehaviour<GameSave>.Instance.GetProgressStringCharacter("MarriedWith");
									// With no recorded spouse, the divorce does nothing.
									if (spouse.IsNullOrWhitespace()) {
										return;
									}
									SingletonBehaviour<GameSave>.Instance.SetProgressStringCharacter("MarriedWith", "");
									SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("Married", false);
									SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("MarriedTo" + spouse, false);
									// The former spouse's relationship is set to a fixed value,
									// and their cycle is then regenerated.
									GameSave.CurrentCharacter.Relationships[spouse] = 40f;
									SingletonBehaviour<NPCManager>.Instance.GetRealNPC(spouse).GenerateCycle(false);
								}
							} },
							{ 1, new Response {
								responseText = () => "Actually, nevermind.",
								action = () => { }
							} }
						}
					};
					mainResponses.Add(-5, new Response {
						responseText = () => " <sprite=\"gold_icon\" index=0> What services do you provide?",
						action = () => Talk("Services", true)
					});
				} else {
					mainResponses.Add(-5, new Response {
						responseText = () => " <sprite=\"gold_icon\" index=0> What are you selling?",
						action = () => npc.HandleTextFunction("OpenUI none")
					});
				}
				if (mainResponses.Count <= 3) {
					mainResponses.Add(10, new Response {
						responseText = () => "See ya!",
						action = () => OnEnd?.Invoke()
					});
				}
			} else {
				mainResponses.Add(10, new Response {
					responseText = () => "See ya!",
					action = () => OnEnd?.Invoke()
				});
			}

			AddNode(chunk + "0", new DialogueNode {
				dialogueText = new List<string> { dialogue },
				responses = mainResponses
			});

			// Group nodes "1" to "3" exist only when a matching Response line was parsed; a group
			// with no sub-options falls back to the main responses.
			Dictionary<int, Response>[] groupResponses = { responsesA, responsesB, responsesC };
			for (int group = 1; group <= 3; group++) {
				string key = group.ToString();
				if (responses.ContainsKey(key)) {
					Dictionary<int, Response> groupResponse = groupResponses[group - 1];
					AddNode(chunk + key, new DialogueNode {
						dialogueText = new List<string> { responses[key] },
						responses = groupResponse.Count >= 1 ? groupResponse : mainResponses
					});
				}
			}

			foreach (string key in new[] { "1a", "1b", "1c" }) {
				if (responses.ContainsKey(key)) {
					AddNode(chunk + key, new DialogueNode {
						dialogueText = new List<string> { responses[key] },
						responses = mainResponses
					});
				}
			}

			// A response containing "(End)" has the marker removed from its text and gets null
			// responses, so the node offers no choices.
			foreach (string key in new[] { "2a", "2b", "2c", "3a", "3b", "3c" }) {
				if (responses.ContainsKey(key)) {
					AddNode(chunk + key, new DialogueNode {
						dialogueText = new List<string> { Regex.Replace(responses[key], "\\(End\\)", "") },
						responses = responses[key].Contains("(End)") ? null : mainResponses
					});
				}
			}
		}

		private Dictionary<int, Response> BuildSubResponses(List<(string text, string function, bool permanent)> subOptions, TextAsset text, int chunk, int group) {
			Dictionary<int, Response> result = new Dictionary<int, Response>();
			for (int i = 0; i < subOptions.Count; i++) {
				(string text, string function, bool permanent) option = subOptions[i];
				// The letter comes from the option's position: 0 gives "a", 1 gives "b", 2 gives
				// "c", and any later index falls back to "a".
				string letter = i == 1 ? "b" : i == 2 ? "c" : "a";
				result.Add(i, new Response {
					responseText = () => option.text,
					action = () => {
						// Goes through the TextFunction callback, while main options call the
						// NPC's handler directly.
						HandleTextFunction(option.function);
						SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter(text.name, true);
						SingletonBehaviour<GameSave>.Instance.SetProgressIntCharacter("UsedDialogueCycle" + npc.NPCName, DayCycle.Day);
						// For example, chunk 1, group 2, second option leads to "12b".
						Talk(chunk.ToString() + group + letter, true);
					}
				});
			}
			return result;
		}

		public void Talk(string key, bool cancelDialogue = true) {
			// A turn-in happens only when a quest is pending and held, the icons or the quest
			// report completion, the key is "00", and the ready flag is set.
			if (!questToTurnIn.IsNullOrWhitespace() && Player.Instance.QuestList.HasQuest(questToTurnIn)
				&& (QuestIcons.QuestIsComplete || Player.Instance.QuestList.GetQuest(questToTurnIn).CheckForCompletion(null))
				&& key == "00" && readyToTurnInQuest) {
				QuestAsset quest = SingletonBehaviour<QuestManager>.Instance.GetQuest(questToTurnIn);
				if (!quest.endTex.IsNullOrWhitespace()) {
					DialogueNode endNode = new DialogueNode {
						dialogueText = new List<string> { quest.endTex },
						responses = new Dictionary<int, Response> {
							{ 1, new Response {
								responseText = () => "No problem.",
								action = () => {
									CompleteQuest(null);
									OnEnd?.Invoke();
								}
							} },
							{ 2, new Response {
								responseText = () => "See ya!",
								action = () => {
									CompleteQuest(null);
									OnEnd?.Invoke();
								}
							} }
						}
					};
					// With end text, completion waits until the player picks either reply; without
					// it, the quest completes immediately and no node is shown.
					DialogueController.Instance.PushDialogue(endNode, null, true, false);
					return;
				}
				CompleteQuest(null);
				return;
			}
			if (tree.ContainsKey(key)) {
				// The current dialogue is cancelled first so the new node replaces it instead of
				// stacking on it.
				if (cancelDialogue) {
					DialogueController.Instance.CancelDialogue(false, null, true);
				}
				DialogueController.Instance.PushDialogue(tree[key], null, true, false);
				return;
			}
			// An unknown key ends the whole interaction.
			OnEnd?.Invoke();
			npc.EndInteract(0);
			DialogueController.Instance.CancelDialogue();
		}

		protected bool CheckForQuest(string function, out string quest) {
			quest = "";
			if (function == "") {
				return false;
			}
			// A function such as "Quest x Name" yields its third word, "Name", as the quest.
			string[] words = Regex.Split(function, "\\s+");
			if (words[0] == "Quest") {
				quest = words[2];
				return true;
			}
			return false;
		}

		public void CompleteQuest(UnityAction onComplete = null) {
			if (questToTurnIn.IsNullOrWhitespace()) {
				return;
			}
			// Callbacks run only once the quest list reports completion.
			Player.Instance.QuestList.CompleteQuest(questToTurnIn, () => {
				onComplete?.Invoke();
				onQuestComplete?.Invoke();
				npc.Emote(false, 0f);
				onQuestTurnIn?.Invoke();
				// The turn-in callback is cleared after use so it cannot fire for a later quest.
				onQuestTurnIn = null;
				// This runs before questToTurnIn is blanked, because it reads that value.
				HandleQuestComplete(questToTurnIn);
				questToTurnIn = "";
				if (npc != null) {
					npc.AddRelationship(2f, 0f);
				}
				QuestNotReadyToTurnIn();
			});
		}

		private void HandleQuestComplete(string turnedInQuest) {
			// Finishing this one quest starts its follow-up quest.
			if (turnedInQuest == "JourneyToWithergate6Quest") {
				Player.Instance.QuestList.StartQuest("ConfrontingDynus1Quest");
			}
		}

		public void QuestReadyToTurnIn(string quest, UnityAction onQuestTurnIn = null) {
			QuestIcons?.QuestComplete();
			questToTurnIn = quest;
			this.onQuestTurnIn = onQuestTurnIn;
		}

		public void QuestNotReadyToTurnIn() {
			QuestIcons?.NoQuest();
			questToTurnIn = null;
		}

		private void HandleTextFunction(string function) {
			TextFunction?.Invoke(function);
		}
	}
}
