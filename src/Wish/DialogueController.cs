/*
 * Runs the single on-screen dialogue box. A DialogueNode's lines scroll in one character at a
 * time, and the last line's responses then appear as selectable options whose action runs on
 * confirm. PushDialogue starts ScrollRoutine, which opens the panel and locks player movement and
 * the action bar. It then starts one TextScroll coroutine per line and waits for each to set
 * CompleteLine before moving _dialogueIndex on. Keyboard input in Update and clicks on options set
 * the _next, _previous and _finishScroll flags, which those coroutines poll each frame.
 * CancelDialogue shrinks and hides the panel, then restores input and the pause state; Initialize
 * sets the static Instance to the first controller that calls it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Rendering;
using TMPro;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using DG.Tweening;
using Sirenix.Serialization;

namespace Wish
{
    /// <summary>
    /// The negative execution order makes Unity call this component's Awake, Update and LateUpdate
    /// before those of components with the default order of zero.
    /// </summary>
    [DefaultExecutionOrder(-1000)]
    public class DialogueController : SerializedMonoBehaviour, IPlayerOwnerInitialized
    {

        /// <summary>
        /// Used as 1 / _dialogueScrollSpeed seconds per character, so the default of 1 reveals one
        /// visible character per second before any speed-up.
        /// </summary>
        [SerializeField] [Header("Dialogue Settings")]
        private float _dialogueScrollSpeed = 1f;

        // Attributes
        [SerializeField] [Header("UI References")] private GameObject _dialoguePanel;
        [SerializeField] private Image _dialogueBox;
        [SerializeField] private Image _bust;
        [SerializeField] private Image _bustEmoteImage;
        [SerializeField] private TextMeshProUGUI _bustTMP;
        [SerializeField] private TextMeshProUGUI _nameTMP;
        [SerializeField] private GameObject _namePlate;
        /// <summary>
        /// Instantiated once per response under _bustTMP; it needs a TextMeshProUGUI and an
        /// EventTrigger whose first three entries get the confirm, select and deselect listeners.
        /// </summary>
        [SerializeField] [Space] private GameObject _optionPrefab;
        /// <summary>
        /// Options take only the RGB of these colours; alpha is kept from each option's current
        /// text colour, so fade-in tweens are not overwritten.
        /// </summary>
        [SerializeField] private Color _optionNormalColor;
        [SerializeField] private Color _optionHighlightColor;

        [SerializeField] [Header("Audio")] private AudioClip dialogueOptionSound;
        [SerializeField] private AudioClip textScrollSound;
        
        /// <summary>
        /// A value of -1 means no option is selected, which happens when the pointer leaves the
        /// selected row; keyboard input clamps it back into 0..count-1.
        /// </summary>
        private int _optionIndex; // Keep track of the selected option and of submitting the option.
        private bool _usingBust;
        /// <summary>
        /// These handles let a new push, refresh or cancel stop the running coroutines before
        /// starting over.
        /// </summary>
        private Coroutine _dialogueRoutine;
        private Coroutine _textScrollRoutine;
        /// <summary>
        /// A fresh source is made for each line and is removed by destroying its GameObject in
        /// StopScrollAudio.
        /// </summary>
        private AudioSource scrollAudio; // The text scroll audio
        /// <summary>
        /// Delayed call that puts the base bust back after an emote; it is killed by a new emote, a
        /// new dialogue or a cancel.
        /// </summary>
        private Tween emoteTween;
        /// <summary>
        /// Shrink tween from an animated cancel; its completion hides the panel, so it is killed
        /// when a dialogue is pushed or refreshed.
        /// </summary>
        private Tween cancelTween;

        /// <summary>
        /// True from the start of a line's TextScroll until half a second after its text and
        /// options are shown; Continue uses it to choose between fast-forwarding and confirming.
        /// </summary>
        public bool Scrolling { get; private set; }
        /// <summary>
        /// Set when a dialogue or line starts and cleared only by the non-animated cancel path;
        /// PushDialogue refuses to start while it is set unless told to ignore it.
        /// </summary>
        public bool DialogueOnGoing { get; private set; }
        /// <summary>
        /// Set by TextScroll once the player confirms a line; ScrollRoutine polls it to move to the
        /// next line.
        /// </summary>
        public bool CompleteLine { get; private set; }
        
        [SerializeField] [Space]
        private Sprite _defaultDialogueBox;
        /// <summary>
        /// Keyed by the displayed speaker name; index 0 is the base bust and indices 1 to 5 are
        /// romantic, happy, mad, embarrassed and sad, so every list needs six entries.
        /// </summary>
        [SerializeField] private Dictionary<string, List<Sprite>> _npcEmotes;


        // Runtime functions
        private void Awake()
        {
            // Starts the panel nearly collapsed; ScrollRoutine plays its grow animation only while
            // the x scale is below 0.5.
            _dialoguePanel.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
            _bustEmoteImage.gameObject.SetActive(false);
        }

        protected void OnDisable()
        {
            // Removes the Swing block registered under the "dialogue" key.
            PlayerInput.RemoveDisableButton("dialogue", Button.Swing);
        }

        private void Update()
        {
            if (DialogueOnGoing)
            {
                // Only frames with Return, E or Space pressed reach the button checks, and Space
                // alone is enough to continue.
                if  (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Space))
                {
                    if (PlayerInput.GetButton(Button.Interact) || PlayerInput.GetButton(Button.Continue) || Input.GetKeyDown(KeyCode.Space))
                    {
                        Continue();
                    }

                    // Back is checked in the same frame as Continue, so input mapped to both sets
                    // the previous flag as well as advancing.
                    if (PlayerInput.GetButton(Button.Back))
                    {
                        Previous();
                    }
                }
            }
            
            // Written every frame, which keeps arrow keys reserved for option navigation for as
            // long as a dialogue runs.
            PlayerInput.AllowArrowKeys = !DialogueOnGoing;

            if (DialogueOnGoing && _options.Count > 0)
            {
                if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
                {
                    // Clamped, so pressing down on the last option stays there; from -1 (no
                    // selection) one press down gives 0.
                    _optionIndex = Mathf.Clamp(_optionIndex + 1, 0, _options.Count - 1);
                    AudioManager.Instance.PlayAudio(dialogueOptionSound, 0.35f);
                }
                if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
                {
                    _optionIndex = Mathf.Clamp(_optionIndex - 1, 0, _options.Count - 1);
                    AudioManager.Instance.PlayAudio(dialogueOptionSound, 0.35f);
                }
            }
        }

        private void LateUpdate()
        {
            if (_options != null)
            {
                for (var i = 0; i < _options.Count; i++)
                {
                    // Rebuilds the colour from the highlight or normal RGB but keeps the current
                    // alpha, so the fade-in started in TextScroll keeps running.
                    _options[i].text.color = i == _optionIndex
                     ? new Color(_optionHighlightColor.r, _optionHighlightColor.g, _optionHighlightColor.b, _options[i].text.color.a)
                     : new Color(_optionNormalColor.r, _optionNormalColor.g, _optionNormalColor.b, _options[i].text.color.a);
                    
                    // Disabled responses are drawn in red; their action is still stored, but
                    // TextScroll will not accept a confirm on them.
                    string text = _options[i].dialogueInteractable ? _options[i].responseDisplayText : "<color=\"red\">" + _options[i].responseDisplayText + "</color>";

                    // The selected row gets a " > " prefix and the others two spaces, which
                    // replaces the text set when the option was created.
                    _options[i].text.text = i == _optionIndex ? " > " + text : "  " + text;
                    
                    // The Image found on the option acts as a selection marker, shown only on the
                    // highlighted row.
                    if (_options[i].optionImage != null)
                        _options[i].optionImage.enabled = i == _optionIndex;
                }
            }
        }

        private void OnDestroy()
        {
            // Clears the static reference only when it points to this object, so destroying a
            // second controller leaves the first one registered.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        // Instance functions
        [Button]
        public void Emote(EmoteType emoteName)
        {
            // Maps the enum to the string overload; any value not listed here does nothing.
            switch (emoteName)
            {
                case EmoteType.Romantic:
                    Emote("Romantic");
                    break;
                case EmoteType.Happy:
                    Emote("Happy");
                    break;
                case EmoteType.Mad:
                    Emote("Mad");
                    break;
                case EmoteType.Embarrassed:
                    Emote("Embarrassed");
                    break;
                case EmoteType.Sad:
                    Emote("Sad");
                    break;
            }
        }
        public void Emote(string emoteName)
        {
            // Runs as a coroutine on this component, so the emote is dropped if the GameObject is
            // deactivated before the delay ends.
            StartCoroutine(DelayEmote(emoteName));
        }
        private IEnumerator DelayEmote(string emoteName)
        {
            // Lower-casing lets "Happy" and "happy" both match the cases below.
            emoteName = emoteName.ToLower();
            // The lookup below reads the speaker name as it stands 0.1 seconds after the call, not
            // at call time.
            yield return new WaitForSeconds(0.1f);
            
            // A speaker name with no emote list leaves the bust unchanged.
            if (!_npcEmotes.TryGetValue(_nameTMP.text, out List<Sprite> emoteList))
            {
                yield break;
            }
            Sprite emote = null;
            Sprite originalBust = emoteList[0];
            switch (emoteName)
            {
                case "romantic":
                    emote = emoteList[1];
                    break;
                case "happy":
                    emote = emoteList[2];
                    break;
                case "mad":
                    emote = emoteList[3];
                    break;
                case "embarrassed":
                    emote = emoteList[4];
                    break;
                case "sad":
                    emote = emoteList[5];
                    break;
            }
            // An unknown emote name leaves emote null and the bust unchanged.
            if (emote != null)
            {
                this._bust.sprite = emote;
                // Killing the earlier restore call gives back-to-back emotes the full 4.2 seconds
                // each.
                emoteTween?.Kill();
                emoteTween = DOVirtual.DelayedCall(4.2f, () =>
                {
                    this._bust.sprite = originalBust;
                });
            }
        }
        
        /// <summary>
        /// Shows the box with no bust image, only the optional name.
        /// </summary>
        public void SetDefaultBox(string name = "")
        {
            SetDialogueBustVisuals(null, name);
        }

        public void SetDialogueBustVisuals(Sprite bust, string name = "", bool small = false)
        {
            // Setting the sprite, name and its visibility
            _bust.sprite = bust;
            _bust.SetNativeSize();

            _nameTMP.text = name;

            // A null bust hides the bust image, while the text object is always shown.
            _bust.gameObject.SetActive(bust != null);
            // Resets the bust to its fixed x of 344; the offset overload adds to this afterwards.
            _bust.GetComponent<RectTransform>().anchoredPosition = new Vector2(344, 0);
            _bustTMP.gameObject.SetActive(true);

            // The name plate shows only for a name that is not null, empty or whitespace.
            _namePlate.SetActive(!name.IsNullOrWhitespace());

            _usingBust = true;
            // Small boxes are 100 units tall instead of 150; the width stays 360.
            _dialoguePanel.GetComponent<RectTransform>().sizeDelta = small ? new Vector2(360, 100) : new Vector2(360, 150);
        }

        public void SetDialogueBustVisuals(Sprite bust, Vector2 offset, string name = "", bool small = false)
        {
            SetDialogueBustVisuals(bust, name, small);
            // For example, an offset of (-20, 10) places the bust at (324, 10).
            _bust.GetComponent<RectTransform>().anchoredPosition = new Vector2(344 + offset.x, 0 + offset.y);
        }

        /// <summary>
        /// Restarts the current line's TextScroll in fast mode while ScrollRoutine keeps running;
        /// it reads the current _dialogueIndex, so the node passed should be the one being shown.
        /// </summary>
        public void RefreshDialogue(DialogueNode dialogue)
        {
            // Stops a pending animated cancel from hiding the panel after the refresh.
            cancelTween?.Kill();
            if (_dialogueRoutine != null)
            {
                StopCoroutine(_dialogueRoutine);
            }

            if (_textScrollRoutine != null)
            {
                StopCoroutine(_textScrollRoutine);
            }

            // Only the last line gets the node's responses; earlier lines get null and show no
            // options.
            _textScrollRoutine = StartCoroutine(
                TextScroll(dialogue.dialogueText[_dialogueIndex], 
                    _dialogueIndex == dialogue.dialogueText.Count - 1 ? dialogue.responses : null,
                    1 / _dialogueScrollSpeed, true));
        }

        public void PushDialogue(DialogueNode dialogue, UnityAction onComplete = null, bool animateOnComplete = true, bool ignoreDialogueOnGoing = false)
        {
            // While a dialogue is running, the new one is dropped rather than queued unless
            // ignoreDialogueOnGoing is true.
            if (!ignoreDialogueOnGoing && DialogueOnGoing)
            {
                return;
            }

            cancelTween?.Kill();
            emoteTween?.Kill();
            StopScrollAudio();

            // Stop any dialogue processes return to default to make sure no issues will occur.
            if (_dialogueRoutine != null)
            {
                StopCoroutine(_dialogueRoutine);
            }

            if (_textScrollRoutine != null)
            {
                StopCoroutine(_textScrollRoutine);
            }

            // ScrollRoutine runs the rest of the dialogue and calls CancelDialogue with
            // animateOnComplete and onComplete after the last line is confirmed.
            _dialogueRoutine = StartCoroutine(ScrollRoutine(dialogue, onComplete, animateOnComplete));
        }

        public void CancelDialogue()
        {
            // Animated cancel with no callback.
            CancelDialogue(true, null);
        }

        public void CancelDialogue(bool animate = true, UnityAction onComplete = null, bool showActionBar = true)
        {
            StopScrollAudio();
            emoteTween?.Kill();
            if (animate)
            {
                // The animated path only starts a 0.3 s shrink; its completion calls the
                // non-animated path, which does the cleanup, with showActionBar false because the
                // bar is shown here.
                cancelTween = _dialoguePanel.transform.DOScale(0.05f, 0.3f).SetEase(Ease.InSine).OnComplete(() => CancelDialogue(false, onComplete, false));

                if (showActionBar)
                    UIHandler.Instance.ShowActionBar(true);
            }
            else
            {
                // Stop any dialogue processes return to default to make sure no issues will occur.
                if (_dialogueRoutine != null)
                {
                    StopCoroutine(_dialogueRoutine);
                }

                if (_textScrollRoutine != null)
                {
                    StopCoroutine(_textScrollRoutine);
                }

                // Clearing these flags lets a later PushDialogue start, since it checks
                // DialogueOnGoing.
                Scrolling = false;
                DialogueOnGoing = false;
                _finishScroll = false;
                _next = false;

                // Hiding keeps the current scale, so after a non-animated cancel from full size
                // the next ScrollRoutine skips its grow animation unless ResetDialogue is called.
                _dialoguePanel.SetActive(false);

                PlayerInput.AllowChangeActionBarItem = true;
                PlayerInput.RemoveDisableButton("dialogue", Button.SwapActionbar);
                PlayerInput.AllowMovement = true;
                PlayerInput.AllowArrowKeys = true;

                // Undoes the pause object and button block that ScrollRoutine added under the same
                // "dialogue" key.
                Player.Instance.RemovePauseObject("dialogue");
                // onComplete runs only after all input has been restored.
                onComplete?.Invoke();
            }
        }

        public void ResetDialogue()
        {
            // Collapses the panel so the next ScrollRoutine plays its grow animation.
            _dialoguePanel.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
        }

        /// <summary>
        /// Shows one line, waits for the player to confirm it, then runs the selected response's
        /// action and sets CompleteLine; fast shows the text at once and keeps the current
        /// selection.
        /// </summary>
        private IEnumerator TextScroll(string text, Dictionary<int, Response> options, float timePerCharacter,
            bool fast = false)
        {
            // Removes the option objects left from the previous line before the list is cleared.
            foreach (var option in _options)
            {
                if (option.text != null && option.text.gameObject != null)
                {
                    Destroy(option.text.gameObject);
                }
            }

            List<Response> responseList = new List<Response>();
            if (options != null)
            {
                // Responses are shown in ascending key order even when keys have gaps, e.g. keys
                // 5, 1, 3 become rows at indices 0, 1, 2 holding keys 1, 3, 5.
                foreach (var item in options.ToList().OrderBy(pair => pair.Key))
                {
                    responseList.Add(item.Value);
                }
            }

            if (!fast)
            {
                _optionIndex = 0;
            }

            StopScrollAudio();
            // The scroll sound starts for this line and is stopped once the text and options are
            // shown.
            scrollAudio = AudioManager.Instance.PlayAudioDontDestroy(textScrollSound, 0.8f);

            _options.Clear();

            DialogueOnGoing = true;
            CompleteLine = false;

            Scrolling = true;
            // In fast mode both flags start true, so after the half-second pause the wait loop is
            // skipped and the line completes unless the selected response is disabled.
            _next = fast;
            _finishScroll = fast;

            // Every "XX" becomes the current save's character name before the length is taken, so
            // reveal timing uses the replaced text.
            text = Regex.Replace(text, @"XX", SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.characterName);
            int textLength = text.Length;

            float characterTimer = 0;
            int i = 0;

            if (!fast)
            {
                // Skips a tag at the very start so the first step never shows part of a tag.
                i = GetNextCharacter(text, i, textLength);
                // Using <= lets the last pass show the whole text; the inner i++ then pushes i
                // past the length and ends the loop.
                while (i <= textLength)
                {
                    // The timer drains 12 times faster once the player asks to finish; at one
                    // second per character that reveals about 12 characters per second.
                    characterTimer -= Time.deltaTime * (_next || _finishScroll ? 12f : 1f);
                    // Several characters can be revealed in one frame when the frame time exceeds
                    // the per-character time.
                    while (characterTimer <= 0f)
                    {
                        i = GetNextCharacter(text, i, textLength);

                        // The text up to i is visible and the rest is appended transparent with
                        // its tags stripped, so the box keeps its final layout while characters
                        // appear.
                        _bustTMP.text = (text.Substring(0, i)) + "<alpha=#00 id = \"a\">" + (Regex.Replace(text.Substring(i, Mathf.Max(textLength - i, 0)), @"<.*?>", string.Empty)) + "...";
                        characterTimer += timePerCharacter;
                        
                        i++;
                    }

                    yield return null;
                }
            }
            else
            {
                // Fast mode shows the whole line at once, without the hidden remainder.
                _bustTMP.text = text;
            }

            // Create options (if there are any)
            if (options != null)
            {
                for (int j = 0; j < responseList.Count; j++)
                {
                    Response response = responseList[j];

                    // Options are created as children of the line's text object.
                    var optionObject = Instantiate(_optionPrefab, _bustTMP.transform);
                    TextMeshProUGUI optionsTMP = optionObject.GetComponent<TextMeshProUGUI>();
                    // Options start transparent when scrolling and opaque in fast mode.
                    optionsTMP.color = new Color(_optionNormalColor.r, _optionNormalColor.g, _optionNormalColor.b,
                        fast ? 1 : 0);
                    // Rows fade to full alpha over 0.66 s, 0.2 s apart (the third row starts after
                    // 0.4 s), unless the player finished the scroll early.
                    DOTween.ToAlpha(() => optionsTMP.color, x => optionsTMP.color = x, 1, 0.66f)
                        .SetEase(Ease.OutQuad).SetDelay(_finishScroll ? 0f : (0.2f * j));

                    EventTrigger eventTrigger = optionObject.GetComponent<EventTrigger>();

                    optionsTMP.text = " " + Regex.Replace(response.responseText(), @"XX",
                        SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.characterName);

                    // Copies j so each listener keeps its own row index.
                    var currentOptionIndex = j;
                    // The first trigger confirms whichever option is selected, not necessarily
                    // this row.
                    eventTrigger.triggers[0].callback.AddListener((_) => { Next(); });
                    eventTrigger.triggers[1].callback.AddListener((_) =>
                    {
                        _optionIndex = currentOptionIndex;
                        AudioManager.Instance.PlayAudio(dialogueOptionSound, 0.25f);
                    });

                    // Leaving the selected row clears the selection to -1, which the confirm loop
                    // below treats as invalid.
                    eventTrigger.triggers[2].callback.AddListener((_) =>
                    {
                        if (_optionIndex == currentOptionIndex)
                        {
                            _optionIndex = -1;
                        }
                    });

                    // The stored display text has XX replaced but no leading space, because
                    // LateUpdate adds its own prefix.
                    _options.Add((optionsTMP, response.action, optionsTMP.GetComponentInChildren<Image>(),
                        Regex.Replace(response.responseText(), @"XX",
                            SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.characterName), response.enabled));
                }
            }

            StopScrollAudio();
            // A confirm pressed during this pause still counts, since _next is checked only
            // afterwards.
            yield return new WaitForSeconds(0.5f);

            // A disabled selected response cancels a confirm that arrived during the pause.
            if (responseList.Count > 0 && _optionIndex < responseList.Count && _optionIndex >= 0 && !responseList[_optionIndex].enabled)
                _next = false;

            _finishScroll = false;
            Scrolling = false;
            // Waits frame by frame for a confirm that lands on a valid, enabled option.
            while (!_next)
            {
                yield return null;
                if (_next && responseList.Count > 0)
                {
                    // A confirm with no selection or an out-of-range index selects the first
                    // option instead of choosing, so a second confirm is needed.
                    if (_optionIndex >= responseList.Count || _optionIndex < 0)
                    {
                        _optionIndex = 0;
                        _next = false;
                    }
                }

                if (responseList.Count > 0 && _optionIndex < responseList.Count && _optionIndex >= 0 && !responseList[_optionIndex].enabled)
                    _next = false;
            }

            CompleteLine = true;

            // The selected action runs in the same frame that CompleteLine is set, before
            // ScrollRoutine sees the flag; lines without responses just complete.
            if (responseList.Count > 0 && _optionIndex < responseList.Count && _optionIndex >= 0)
            {
                responseList[_optionIndex].action?.Invoke();
            }

            _finishScroll = false;
            _next = false;
        }

        /// <summary>
        /// Returns i unchanged unless text[i] opens a tag, and otherwise the index just past the
        /// closing '&gt;'; e.g. for "&lt;b&gt;Hi" with i = 0 it returns 3.
        /// </summary>
        private static int GetNextCharacter(string text, int i, int textLength)
        {
            if (i < textLength)
            {
                var isTag = text[i].Equals('<');
                while (isTag)
                {
                    if (i >= textLength)
                    {
                        break;
                    }

                    isTag = !text[i].Equals('>');
                    i++;
                }
            }

            // The clamp brings an index past the end, which TextScroll can pass after its i++,
            // back to textLength so Substring stays in range.
            i = Mathf.Clamp(i, 0, textLength);
            return i;
        }

        /// <summary>
        /// Opens the panel, locks player input under the "dialogue" key, shows each line in turn
        /// and finally cancels the dialogue.
        /// </summary>
        private IEnumerator ScrollRoutine(DialogueNode dialogue, UnityAction onComplete = null, bool animateOnComplete = true)
        {
            StopScrollAudio();
            _dialoguePanel.SetActive(true);
            Player.Instance.AddPauseObject("dialogue");

            PlayerInput.AddDisableButton("dialogue", Button.SwapActionbar);

            PlayerInput.AllowArrowKeys = false;
            PlayerInput.AllowMovement = false;
            PlayerInput.AllowChangeActionBarItem = false;

            UIHandler.Instance.HideActionBar(true);

            _bustTMP.text = "";
            DialogueOnGoing = true;

            dialogue.ProcessText();
            _dialogueIndex = 0;

            foreach (var option in _options)
            {
                if (option.text && option.text.gameObject)
                {
                    Destroy(option.text.gameObject);
                }
            }

            // Grows the panel from 0.05 to full size only when it is collapsed, waiting out the
            // 0.3 s tween before the first line.
            if (_dialoguePanel.transform.localScale.x < 0.5f)
            {
                _dialoguePanel.transform.DOScale(1f, 0.3f).SetEase(Ease.OutSine).From(new Vector3(0.05f, 0.05f, 0.05f));

                yield return new WaitForSeconds(0.3f);
            }

            while (_dialogueIndex < dialogue.dialogueText.Count)
            {
                // Each line gets its own TextScroll, and only the last carries the node's
                // responses.
                _textScrollRoutine = StartCoroutine(
                    TextScroll(dialogue.dialogueText[_dialogueIndex], 
                        _dialogueIndex == dialogue.dialogueText.Count - 1 ? dialogue.responses : null,
                        1 / _dialogueScrollSpeed));

                CompleteLine = false;

                // Polls once per frame until TextScroll reports the line confirmed.
                while (!CompleteLine)
                {
                    // Back restarts TextScroll on the previous line; on the first line it replays
                    // the same line because the index is clamped at 0.
                    if (_previous)
                    {
                        _dialogueIndex = Mathf.Max(0, _dialogueIndex - 1);
                        // The scroll sound is left running here, and the new TextScroll stops it
                        // when it starts.
                        StopCoroutine(_textScrollRoutine);
                        _textScrollRoutine = StartCoroutine(
                            TextScroll(dialogue.dialogueText[_dialogueIndex], 
                                _dialogueIndex == dialogue.dialogueText.Count - 1 ? dialogue.responses : null,
                                1 / _dialogueScrollSpeed));
                        _previous = false;
                    }

                    yield return null;
                }

                // After a confirm the index moves on, and past the last line the loop ends.
                _dialogueIndex++;
            }

            // Closing goes through CancelDialogue, so onComplete runs only after the panel is
            // hidden and input restored.
            CancelDialogue(animateOnComplete, onComplete);
        }

        /// <summary>
        /// Set by Next and consumed by TextScroll, which clears it when a line finishes.
        /// </summary>
        private bool _next;
        /// <summary>
        /// Read and cleared only by ScrollRoutine.
        /// </summary>
        private bool _previous;
        /// <summary>
        /// Makes TextScroll reveal text 12 times faster until the line is fully shown.
        /// </summary>
        private bool _finishScroll;

        public void FinishScroll()
        {
            _finishScroll = true;
        }

        public void Next()
        {
            _next = true;
        }

        /// <summary>
        /// A press during scrolling speeds up the text, and a press after scrolling ends confirms
        /// the line.
        /// </summary>
        public void Continue()
        {
            if (Scrolling)
            {
                FinishScroll();
                return;
            }

            Next();
        }

        public void Previous()
        {
            _previous = true;
        }

        /// <summary>
        /// One entry per option row of the current line; TextScroll rebuilds it and LateUpdate
        /// restyles it each frame.
        /// </summary>
        private List<(TextMeshProUGUI text, UnityAction action, Image optionImage, string responseDisplayText,
            bool dialogueInteractable)> _options =
            new List<(TextMeshProUGUI text, UnityAction action, Image optionImage, string responseDisplayText,
                bool dialogueInteractable)>();

        /// <summary>
        /// Index into the current node's dialogueText; RefreshDialogue reads it too.
        /// </summary>
        private int _dialogueIndex;

        private void StopScrollAudio()
        {
            // Destroying the GameObject stops the sound, and the check makes repeated calls do
            // nothing.
            if (scrollAudio && scrollAudio.gameObject)
            {
                Destroy(scrollAudio.gameObject);
                scrollAudio = null;
            }
        }

        /// <summary>
        /// Set by Initialize and cleared in OnDestroy.
        /// </summary>
        public static DialogueController Instance;

        public void Initialize()
        {
            // A controller initialised while another exists neither replaces it nor hides its own
            // panel.
            if (Instance != null)
            {
                return;
            }

            // Creating the singleton instance.
            Instance = this;

            // The panel stays hidden until ScrollRoutine activates it.
            _dialoguePanel.SetActive(false);
        }
    }
}
