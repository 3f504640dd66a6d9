/*
 * Runs a wedding cutscene once the player holds a marriage quest whose Days progress has reached 1
 * and the in-game hour is 16 or later. FixedUpdate polls Initialize, which picks the spouse from
 * the first marriage quest found. It stores the quest id and spouse name in fields that
 * SceneRoutine and Complete read later. SceneRoutine gives every guest a one-off congratulation
 * line, fades the screen, shows the wedding props and places the spouse and player. It then plays
 * the officiant's speech and the player's vow choice, and calls Complete. Complete finishes the
 * quest and either marries the spouse or makes the relationship platonic, and in the platonic case
 * it destroys this object.
 */
using System.Collections;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    /// <summary>
    /// Scene object that holds the wedding props, the guest NPC references, and the fields that
    /// carry the chosen spouse and the vow result from one stage of the cutscene to the next.
    /// Initialize, SceneRoutine and Complete must run in that order for those fields to be set
    /// before they are read.
    /// </summary>
    public class MarriageCutscene : Cutscene, IDisableOnSceneUnload
    {
        /// <summary>
        /// Root of the wedding decorations. It is hidden whenever this component is enabled or
        /// disabled, and SceneRoutine shows it only after its first fade has started.
        /// </summary>
        [SerializeField] private GameObject weddingObjects;
        /// <summary>
        /// Spot the player is moved to for the ceremony. After the move the player is turned east.
        /// </summary>
        [SerializeField] private PathDescription playerLocation;
        /// <summary>
        /// Spot the spouse is moved to. The spouse is turned west, the opposite of the player's
        /// eastward facing.
        /// </summary>
        [SerializeField] private PathDescription marriedNPCLocation;
        
        /// <summary>
        /// Spouse resolved by GetNPC at the start of the ceremony. Complete calls methods on it, so
        /// it is only set once SceneRoutine has passed its first fade.
        /// </summary>
        private NPCAI marriedNPC;

        // SPAWNED NPCS
        [SerializeField] private NPCAI lynn;
        /// <summary>
        /// Guest NPCs placed in the scene, together with lynn above. SetNPCOneLiners overrides the
        /// dialogue of each one. GetNPC and DisableNPC map a spouse name to 15 of them.
        /// </summary>
        [SerializeField] private NPCAI lucia;
        [SerializeField] private NPCAI nathaniel;
        [SerializeField] private NPCAI wornhardt;
        [SerializeField] private NPCAI vaan;
        [SerializeField] private NPCAI jun;
        [SerializeField] private NPCAI liam;
        [SerializeField] private NPCAI donovan;
        [SerializeField] private NPCAI kitty;
        [SerializeField] private NPCAI xyla;
        [SerializeField] private NPCAI iris;
        [SerializeField] private NPCAI anne;
        [SerializeField] private NPCAI catherine;
        [SerializeField] private NPCAI claude;
        [SerializeField] private NPCAI darius;
        [SerializeField] private NPCAI emmett;
        [SerializeField] private NPCAI peter;
        [SerializeField] private NPCAI kara;
        [SerializeField] private NPCAI tonya;
        [SerializeField] private NPCAI giuseppe;
        [SerializeField] private NPCAI emma;
        [SerializeField] private NPCAI elizabeth;
        [SerializeField] private NPCAI topi;
        [SerializeField] private NPCAI pod;
        [SerializeField] private NPCAI bernard;

        /// <summary>
        /// Spouse name, set together with marriageQuest in Initialize. GetNPC and DisableNPC
        /// compare it case-sensitively against fixed names, so "lynn" would not match "Lynn".
        /// </summary>
        private string npcToMarry;
        /// <summary>
        /// Quest id that triggered the scene. Complete passes it to CompleteQuest whichever vow the
        /// player chose.
        /// </summary>
        private string marriageQuest;
        /// <summary>
        /// Result of the vow choice. Both choice callbacks assign it, so a value left from an
        /// earlier run is overwritten before the branch in SceneRoutine and Complete read it.
        /// </summary>
        private bool acceptedMarriage;

        /// <summary>
        /// Keeps the props hidden from the moment the object is enabled until SceneRoutine turns
        /// them on.
        /// </summary>
        private void OnEnable()
        {
            weddingObjects.SetActive(false);
        }

        /// <summary>
        /// This also runs when Disable destroys the object, so the props are hidden again on the
        /// declined path.
        /// </summary>
        private void OnDisable()
        {
            weddingObjects.SetActive(false);
        }

        /// <summary>
        /// Polls the start conditions on every physics step. base.FixedUpdate is not called here,
        /// so any work the base class does there is skipped for this cutscene.
        /// </summary>
        protected override void FixedUpdate()
        {
            Initialize();
        }

        /// <summary>
        /// Ends the cutscene. It clears open dialogue, marks it inactive, records progress and
        /// completes the quest, then applies the vow result to the spouse stored in marriedNPC.
        /// </summary>
        public override void Complete()
        {
            DialogueController.Instance.CancelDialogue();
            // With Active false, Initialize runs its quest checks again on later physics steps if
            // this object survives. Whether it begins again then depends only on whether a
            // qualifying quest is still held.
            Active = false;
            // Uses Unity's object truthiness, so the progress flag is written only when a progress
            // asset is assigned, and it is set to true.
            if(_cutsceneProgress)
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter(_cutsceneProgress.progressID, true);
            UIHandler.Instance.ShowAllUI(false);
            // Runs before the vow branch, so declining still completes the marriage quest.
            Player.Instance.QuestList.CompleteQuest(marriageQuest);

            // On acceptance this object is not destroyed, and the spouse keeps a new dialogue
            // override after the ceremony.
            if (acceptedMarriage)
            {
                marriedNPC.MarryPlayer();
                // A fixed item id is added to the inventory only on acceptance.
                Player.Instance.Inventory.AddItem(6108);
                
                // Drops the guest line that SetNPCOneLiners gave the spouse earlier, before the
                // spouse-specific line below is installed in its place.
                marriedNPC.CancelDialogueOverride();
                // Same node shape as the guest lines: one spoken line and two responses keyed 1
                // and 2. Only the spoken line and first reply differ.
                marriedNPC.OverrideDialogue(new DialogueNode
                {
                    dialogueText = new System.Collections.Generic.List<string>
                    {
                        "This is the happiest day of my life!"
                    },
                    responses = new System.Collections.Generic.Dictionary<int, Response>
                    {
                        {
                            1, new Response
                            {
                                responseText = () => "I can't wait to start our lives together."
                            }
                        },
                        {
                            2, new Response
                            {
                                responseText = () => "I want to meet with our guests a bit longer."
                            }
                        }
                    }
                });
            }
            else
            {
                // Declining marks the relationship platonic and then destroys this whole cutscene
                // object through Disable. The spouse is left with the guest line set in
                // SetNPCOneLiners.
                marriedNPC.PlatonicPlayer();
                Disable();
            }
        }

        /// <summary>
        /// Decides whether to start the ceremony. Because FixedUpdate calls this every physics
        /// step, the Active check is the only thing in this code that keeps Begin from being called
        /// again on the next step.
        /// </summary>
        public override void Initialize()
        {
            // Returns early when a cutscene is already active or no player exists (Unity null
            // check). It also returns before hour 16: at 15:59 nothing happens, and from 16:00 the
            // quest checks below run.
            if (Active || !Player.Instance || SingletonBehaviour<DayCycle>.Instance.Time.Hour < 16) 
                return;

            // The chain is ordered and exclusive, so only the first marriage quest the player
            // holds is examined. Example: with Lynn's quest at Days 0.5 and Anne's at Days 2,
            // Lynn's branch is entered and its threshold fails. Anne's quest is never checked, so
            // no scene starts on that step. The order is Lynn, Anne, Lucia, Donovan, Vaan, Xyla,
            // Nathaniel, Jun, Liam, Catherine, Claude, Kitty, Wornhardt, Darius, Iris.
            if (Player.Instance.QuestList.HasQuest("LynnMarriageQuest"))
            {
                // The quest's Days progress must be at least 1. A value of 0.99 leaves the scene
                // unstarted, and the check repeats on every later physics step.
                if (Player.Instance.QuestList.GetQuest("LynnMarriageQuest").GetProgress("Days") >= 1f)
                {
                    // Both fields are assigned before Begin, because SceneRoutine reads npcToMarry
                    // through GetNPC and Complete reads marriageQuest.
                    marriageQuest = "LynnMarriageQuest";
                    npcToMarry = "Lynn";
                    Begin();
                }
            }
            else if (Player.Instance.QuestList.HasQuest("AnneMarriageQuest"))
            {
                if (Player.Instance.QuestList.GetQuest("AnneMarriageQuest").GetProgress("Days") >= 1f)
                {
                    marriageQuest = "AnneMarriageQuest";
                    npcToMarry = "Anne";
                    Begin();
                }
            }
            else if (Player.Instance.QuestList.HasQuest("LuciaMarriageQuest"))
            {
                if (Player.Instance.QuestList.GetQuest("LuciaMarriageQuest").GetProgress("Days") >= 1f)
                {
                    marriageQuest = "LuciaMarriageQuest";
                    npcToMarry = "Lucia";
                    Begin();
                }
            }
            else if (Player.Instance.QuestList.HasQuest("DonovanMarriageQuest"))
            {
                if (Player.Instance.QuestList.GetQuest("DonovanMarriageQuest").GetProgress("Days") >= 1f)
                {
                    marriageQuest = "DonovanMarriageQuest";
                    npcToMarry = "Donovan";
                    Begin();
                }
            }
            else if (Player.Instance.QuestList.HasQuest("VaanMarriageQuest"))
            {
                if (Player.Instance.QuestList.GetQuest("VaanMarriageQuest").GetProgress("Days") >= 1f)
                {
                    marriageQuest = "VaanMarriageQuest";
                    npcToMarry = "Vaan";
                    Begin();
                }
            }
            else if (Player.Instance.QuestList.HasQuest("XylaMarriageQuest"))
            {
                if (Player.Instance.QuestList.GetQuest("XylaMarriageQuest").GetProgress("Days") >= 1f)
                {
                    marriageQuest = "XylaMarriageQuest";
                    npcToMarry = "Xyla";
                    Begin();
                }
            }
            else if (Player.Instance.QuestList.HasQuest("NathanielMarriageQuest"))
            {
                if (Player.Instance.QuestList.GetQuest("NathanielMarriageQuest").GetProgress("Days") >= 1f)
                {
                    marriageQuest = "NathanielMarriageQuest";
                    npcToMarry = "Nathaniel";
                    Begin();
                }
            }
            else if (Player.Instance.QuestList.HasQuest("JunMarriageQuest"))
            {
                if (Player.Instance.QuestList.GetQuest("JunMarriageQuest").GetProgress("Days") >= 1f)
                {
                    marriageQuest = "JunMarriageQuest";
                    npcToMarry = "Jun";
                    Begin();
                }
            }
            else if (Player.Instance.QuestList.HasQuest("LiamMarriageQuest"))
            {
                if (Player.Instance.QuestList.GetQuest("LiamMarriageQuest").GetProgress("Days") >= 1f)
                {
                    marriageQuest = "LiamMarriageQuest";
                    npcToMarry = "Liam";
                    Begin();
                }
            }
            else if (Player.Instance.QuestList.HasQuest("CatherineMarriageQuest"))
            {
                if (Player.Instance.QuestList.GetQuest("CatherineMarriageQuest").GetProgress("Days") >= 1f)
                {
                    marriageQuest = "CatherineMarriageQuest";
                    npcToMarry = "Catherine";
                    Begin();
                }
            }
            else if (Player.Instance.QuestList.HasQuest("ClaudeMarriageQuest"))
            {
                if (Player.Instance.QuestList.GetQuest("ClaudeMarriageQuest").GetProgress("Days") >= 1f)
                {
                    marriageQuest = "ClaudeMarriageQuest";
                    npcToMarry = "Claude";
                    Begin();
                }
            }
            else if (Player.Instance.QuestList.HasQuest("KittyMarriageQuest"))
            {
                if (Player.Instance.QuestList.GetQuest("KittyMarriageQuest").GetProgress("Days") >= 1f)
                {
                    marriageQuest = "KittyMarriageQuest";
                    npcToMarry = "Kitty";
                    Begin();
                }
            }
            else if (Player.Instance.QuestList.HasQuest("WornhardtMarriageQuest"))
            {
                if (Player.Instance.QuestList.GetQuest("WornhardtMarriageQuest").GetProgress("Days") >= 1f)
                {
                    marriageQuest = "WornhardtMarriageQuest";
                    npcToMarry = "Wornhardt";
                    Begin();
                }
            }
            else if (Player.Instance.QuestList.HasQuest("DariusMarriageQuest"))
            {
                if (Player.Instance.QuestList.GetQuest("DariusMarriageQuest").GetProgress("Days") >= 1f)
                {
                    marriageQuest = "DariusMarriageQuest";
                    npcToMarry = "Darius";
                    Begin();
                }
            }
            else if (Player.Instance.QuestList.HasQuest("IrisMarriageQuest") && Player.Instance.QuestList.GetQuest("IrisMarriageQuest").GetProgress("Days") >= 1f)
            {
                // Iris's branch folds both tests into one condition. Because it is the last
                // branch, this behaves the same as the nested form used above.
                marriageQuest = "IrisMarriageQuest";
                npcToMarry = "Iris";
                Begin();
            }
        }

        /// <summary>
        /// Runs the ceremony as a coroutine. Each yield waits for a fade callback, a dialogue, or a
        /// timer before the next step, so the statements below execute strictly in order.
        /// </summary>
        protected override IEnumerator SceneRoutine()
        {
            // Installs the guest lines before anything else, including one for the spouse.
            // Complete replaces the spouse's line only when the vow is accepted.
            SetNPCOneLiners();
            
            // The fade is given Continue as its callback, and WaitForContinue below waits for that
            // call. The props are switched on right after the fade starts, before the wait.
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60f, Continue);
            weddingObjects.SetActive(true);
            yield return WaitForContinue();

            // The spouse is resolved only here, from npcToMarry. A name GetNPC does not know falls
            // back to Lynn.
            marriedNPC = GetNPC();
            // Spouse and player are moved to their authored spots and turned west and east, and
            // the spouse is made interactable for after the ceremony.
            marriedNPC.transform.position = marriedNPCLocation.location;
            marriedNPC.FacingDirection = Direction.West;
            marriedNPC.canInteract = true;
            
            Player.Instance.SetPosition(playerLocation.location);
            Player.Instance.facingDirection = Direction.East;
            // Clears dialogue state, then makes Bernard the default speaker box for the
            // officiant's lines.
            DialogueController.Instance.ResetDialogue();
            DialogueController.Instance.SetDefaultBox("Bernard");
            
            // The name is read once and interpolated into the speech and the vow question below.
            var npcName = marriedNPC.NPCName;
            // The whole speech goes through one call, with its segments separated by [] markers.
            // The XX token is kept exactly as written in the text.
            yield return DialogueSingleNoResponse(
                $"Attention! Quiet, please![]" +
                $"Thank you. Now, let us begin.[]" +
                $"We gather here in order to celebrate the sacred bond between two radiant beings - XX and {npcName}. Today they join together as one and enter into this most intimate commitment.[]" +
                $"In marriage, they will find comfort and safety as they journey through a life made more beautiful by their love.[]" +
                $"To the betrothed, I say this: make not a bond of love, but let your love carry you as the sea carries a ship, and let your happiness show as full and visible as a sail full of wind.[]" +
                $"Now, if anyone should protest this union, let them speak.[]" +
                $"...... Thank goodness, that part always makes me nervous.[]" +
                $"Do you, {npcName}, take XX to be your wedded partner?");
            // Switches the box to the spouse's bust, offset and name for the spouse's single
            // reply, without responses.
            DialogueController.Instance.SetDialogueBustVisuals(marriedNPC.Bust, marriedNPC._bustOffset, marriedNPC.NPCName, false);
            yield return DialogueSingleNoResponse("I do!");
            // Restores Bernard as the speaker for the player's vow question, since the previous
            // call switched the box to the spouse.
            DialogueController.Instance.SetDefaultBox("Bernard");
            // Offers two choices, and each callback writes acceptedMarriage. The branch below and
            // Complete both depend on that value being set before this yield finishes.
            yield return DialogueSingle(
                $"And do you, XX, take {npcName} to be your wedded partner?",
                new System.Collections.Generic.List<(string, UnityAction)>
                {
                    ("I do.", () => { acceptedMarriage = true; }),
                    ("I do not.", () => { acceptedMarriage = false; })
                });

            // Only on acceptance are the declaration, the heart effect and the emotes played.
            // Declining skips straight to the pause.
            if (acceptedMarriage)
            {
                yield return DialogueSingleNoResponse(
                    $"{npcName}, XX, before these witnesses you have pledged to be joined in marriage.[]" +
                    $"With the power granted to me by the Archmage Lucia of Sun Haven and Elios the Sun Dragon, I hereby declare you joined in matrimony. You may now seal this ceremony with a kiss!");
                // The heart spawns halfway between the two characters. With the spouse at x 10 and
                // the player at x 4 it lands at x 7, y is averaged the same way, and z is a fixed
                // value.
                ParticleManager.Instance.InstantiateAnimation(SingletonBehaviour<Prefabs>.Instance.WeddingHeart, new Vector3(
                    (marriedNPC.transform.position.x + Player.Instance.transform.position.x) / 2,
                    (marriedNPC.transform.position.y + Player.Instance.transform.position.y) / 2,
                    -1.1338835f));
                Player.Instance.Emote(Emotes.Heart);
                marriedNPC.Emote(false);
            }
            // Both branches pause 2.6 seconds before the closing fade, so emotes and the heart
            // have time to play on acceptance.
            yield return new WaitForSeconds(2.6f);

            // A second fade-and-wait pair, so Complete runs only after this fade's Continue
            // callback has fired.
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60f, Continue);
            yield return WaitForContinue();
            
            Complete();
        }

        /// <summary>
        /// Gives each of the 25 guest NPC fields a one-line dialogue override. Every node has one
        /// spoken line and two responses keyed 1 and 2, and the second response is always "See
        /// ya!". Any unassigned field here would throw before the first fade starts.
        /// </summary>
        private void SetNPCOneLiners()
        {
            // Applied whether or not Anne is the spouse. The same holds for every spouse candidate
            // in this method, since the override is unconditional.
            anne.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "It seems like just yesterday I was barging through your door for the first time... Now look at you!"
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Thank you."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            catherine.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "This is such a beautiful wedding, I told myself I wouldn't cry, but..."
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Awww... thank you."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            claude.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Congratulations on the marriage. I couldn't imagine standing up in front of everyone and getting married like that."
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Thank you."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            darius.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "So this is how they celebrate marriage in the Human town... Consider me unimpressed."
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "I'll take that as a compliment."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            donovan.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Hey, good job on getting married. Hope you have lots of happy years together, and all that. So is there going to be any food, or..."
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "I'm not sure... I guess we could have planned this better."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            iris.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "This is so different from an Elven wedding... Oh - still nice though!"
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Thank you."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            // Jun's line keeps the XX token as it stands, like the officiant's speech.
            jun.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Oh, XX. I'm so happy for you! If you ever need any advice, you know where to go."
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Thank you."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            kitty.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Congratulations, congratulations! You make such a cute cute couple, nya!"
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Thanks."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            liam.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Emma and Elizabeth weren't too bothersome during the ceremony, were they? They were both so excited, they wouldn't stop fidgeting... Oh, and congratulations!"
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Thank you."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            lucia.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Watching two of Sun Haven's citizens joined in matrimony is truly heartwarming. Congratulations, XX."
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Thank you."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            // Lynn is also GetNPC's fallback, so this line can end up on the spouse when
            // npcToMarry matches no name.
            lynn.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "This is the biggest wedding I've ever been seen. It seems like half the town is here!"
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "I know. Its incredible."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            nathaniel.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Don't worry, I was on alert through the whole ceremony."
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Great."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            vaan.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Human ceremonies are so much more practical than Elven ones. It's funny how our cultures differ, even in celebration."
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Thank you."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            wornhardt.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "What a wonderful ceremony! It's good to have nice things like this to focus on. It's not just a special day for you, you know. The whole town is celebrating"
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Thank you."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            xyla.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "This was... pretty boring."
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "You're pretty boring!"
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            // None of the guests from here down are spouse candidates in Initialize, GetNPC or
            // DisableNPC. Their overrides are never replaced by Complete.
            emmett.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Don't worry about the chairs, I'll gather them all up."
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Thank you Emmett!"
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            peter.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Looks like you landed the big fish!"
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Thank you."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            kara.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Days like this remind us what it means to be part of a community."
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "The community here is amazing!"
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            tonya.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "The best thing about marriage? Permanent workout partner! Hm, when is the last time Giuseppe joined me on a jog..."
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "I wouldn't even bother asking."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            giuseppe.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Tonya ran a marathon the day after our wedding... I slept in."
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Sounds just like you two."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            emma.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Farmer! Are you a daddy now??"
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Something like that..."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            elizabeth.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Hello, farmer! Liam told us to say congratulations...... Congratulations!!"
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Thanks kiddo."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            topi.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Can we play games now?"
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Maybe later."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            pod.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Do I have to get married like this someday, too?"
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Only if you want to get married."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
            
            // This field only receives a guest line. The officiant's box in SceneRoutine is chosen
            // by the string passed to SetDefaultBox, not through this field.
            bernard.OverrideDialogue(new DialogueNode
            {
                dialogueText = new System.Collections.Generic.List<string>
                {
                    "Here's to many happy years together!"
                },
                responses = new System.Collections.Generic.Dictionary<int, Response>
                {
                    {
                        1, new Response
                        {
                            responseText = () => "Thank you."
                        }
                    },
                    {
                        2, new Response
                        {
                            responseText = () => "See ya!"
                        }
                    }
                }
            });
        }


        /// <summary>
        /// Deactivates the spouse's guest object by name. It covers the same 15 names as
        /// Initialize's chain, and a name matching no case, including null, falls through and does
        /// nothing.
        /// </summary>
        private void DisableNPC()
        {
            switch (npcToMarry)
            {
                case "Lynn":
                    lynn.gameObject.SetActive(false);
                    break;
                case "Anne":
                    anne.gameObject.SetActive(false);
                    break;
                case "Donovan":
                    donovan.gameObject.SetActive(false);
                    break;
                case "Vaan":
                    vaan.gameObject.SetActive(false);
                    break;
                case "Xyla":
                    xyla.gameObject.SetActive(false);
                    break;
                case "Nathaniel":
                    nathaniel.gameObject.SetActive(false);
                    break;
                case "Jun":
                    jun.gameObject.SetActive(false);
                    break;
                case "Liam":
                    liam.gameObject.SetActive(false);
                    break;
                case "Catherine":
                    catherine.gameObject.SetActive(false);
                    break;
                case "Claude":
                    claude.gameObject.SetActive(false);
                    break;
                case "Kitty":
                    kitty.gameObject.SetActive(false);
                    break;
                case "Wornhardt":
                    wornhardt.gameObject.SetActive(false);
                    break;
                case "Darius":
                    darius.gameObject.SetActive(false);
                    break;
                case "Lucia":
                    lucia.gameObject.SetActive(false);
                    break;
                case "Iris":
                    iris.gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Maps npcToMarry to its NPC field for the 15 candidate names, checked case-sensitively.
        /// </summary>
        private NPCAI GetNPC()
        {
            switch (npcToMarry)
                {
                    case "Lynn":     
                        return lynn;
                    case "Anne":     
                        return anne;
                    case "Donovan":     
                        return donovan;
                    case "Vaan":     
                        return vaan;
                    case "Xyla":     
                        return xyla;
                    case "Nathaniel":     
                        return nathaniel;
                    case "Jun":     
                        return jun;
                    case "Liam":     
                        return liam;
                    case "Catherine":     
                        return catherine;
                    case "Claude":     
                        return claude;
                    case "Kitty":     
                        return kitty;
                    case "Wornhardt":     
                        return wornhardt;
                    case "Darius":     
                        return darius;
                    case "Lucia":     
                        return lucia;
                    case "Iris":     
                        return iris;
                }

            // Reached when no case matches, for example when npcToMarry is null because Initialize
            // never set it. Lynn is returned in that case.
            return lynn;
        }
        
        /// <summary>
        /// Destroys the whole GameObject, not just this component. Unity calls OnDisable first,
        /// which hides the wedding props.
        /// </summary>
        public void Disable()
        {
            Destroy(gameObject);
        }
    }
}
