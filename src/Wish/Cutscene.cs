using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
	/// <summary>
	/// Base of the scripted cutscenes: Begin runs SceneRoutine with the player paused, Complete
	/// records the progress id so the cutscene does not run again.
	/// </summary>
	public class Cutscene : MonoBehaviour, IInitializeOnSceneLoad
	{
		[SerializeField] protected Progress _cutsceneProgress;

		public static bool Active { get; set; }
		public static bool WithinMultipartCutscene { get; set; }
		public static bool InInstancedCustcene { get; set; }

		private const string PauseKey = "cutscene";
		private bool _continue;
		private Coroutine _routine;

		public Progress Progress => _cutsceneProgress;
		public virtual int Order => 0;

		/// <summary>
		/// Called by ScenePortalManager once the scene has loaded.
		/// </summary>
		public virtual void Initialize()
		{
			_continue = false;
		}

		public void Begin()
		{
			Active = true;
			_continue = false;
			if (Player.Instance)
			{
				Player.Instance.AddPauseObject(PauseKey);
			}
			if (_routine != null)
			{
				StopCoroutine(_routine);
			}
			_routine = StartCoroutine(Run());
		}

		private IEnumerator Run()
		{
			yield return SceneRoutine();
			_routine = null;
			// Subclasses that replace Complete without calling the base still release the player.
			if (Player.Instance)
			{
				Player.Instance.RemovePauseObject(PauseKey);
			}
		}

		protected virtual IEnumerator SceneRoutine()
		{
			Complete();
			yield break;
		}

		public virtual void Complete()
		{
			Active = false;
			if (_cutsceneProgress && !string.IsNullOrWhiteSpace(_cutsceneProgress.progressID))
			{
				SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter(_cutsceneProgress.progressID, true);
			}
			if (Player.Instance)
			{
				Player.Instance.RemovePauseObject(PauseKey);
			}
		}

		protected virtual void Skip()
		{
			if (_routine != null)
			{
				StopCoroutine(_routine);
				_routine = null;
			}
			DialogueController.Instance.CancelDialogue(false, null, true);
			Complete();
		}

		protected virtual void FixedUpdate()
		{
		}

		/// <summary>
		/// True when no cutscene is running and this one's progress is not yet recorded.
		/// </summary>
		public bool CheckProgress()
		{
			if (Active)
			{
				return false;
			}
			return !_cutsceneProgress || string.IsNullOrWhiteSpace(_cutsceneProgress.progressID)
				|| !SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter(_cutsceneProgress.progressID);
		}

		public void Continue()
		{
			_continue = true;
		}

		/// <summary>
		/// Waits for the next Continue; one called before the wait releases it at once.
		/// </summary>
		public IEnumerator WaitForContinue()
		{
			while (!_continue)
			{
				yield return null;
			}
			_continue = false;
		}

		private static Dictionary<int, Response> ToResponses(List<(string, UnityAction)> options, UnityAction<int> onChosen)
		{
			if (options == null || options.Count == 0)
			{
				return null;
			}
			Dictionary<int, Response> responses = new Dictionary<int, Response>();
			for (int i = 0; i < options.Count; i++)
			{
				int index = i;
				(string text, UnityAction action) option = options[i];
				responses.Add(index, new Response
				{
					responseText = () => option.text,
					action = () =>
					{
						onChosen?.Invoke(index);
						option.action?.Invoke();
					}
				});
			}
			return responses;
		}

		/// <summary>
		/// Shows one node and waits until the player has gone through it; returns the chosen option
		/// (or -1) through the callback.
		/// </summary>
		private IEnumerator ShowNode(string text, List<(string, UnityAction)> options, bool animateOnComplete, UnityAction<int> onChosen = null)
		{
			bool done = false;
			DialogueController.Instance.PushDialogue(new DialogueNode
			{
				dialogueText = new List<string> { text },
				responses = ToResponses(options, onChosen)
			}, () => done = true, animateOnComplete, true);
			while (!done)
			{
				yield return null;
			}
		}

		public IEnumerator DialogueSingleNoResponse(string text, bool animateOnComplete = false)
		{
			yield return ShowNode(text, null, animateOnComplete);
		}

		public IEnumerator DialogueSingle(string text, List<(string, UnityAction)> responses, bool animateOnComplete = false)
		{
			yield return ShowNode(text, responses, animateOnComplete);
		}

		/// <summary>
		/// After the choice, the reply at the same position is shown.
		/// </summary>
		public IEnumerator DialogueSingleWithResponse(string text, List<(string, UnityAction)> responses, List<string> responseTexts, bool animateOnComplete = false)
		{
			int chosen = -1;
			yield return ShowNode(text, responses, false, i => chosen = i);
			if (chosen >= 0 && responseTexts != null && chosen < responseTexts.Count)
			{
				yield return ShowNode(responseTexts[chosen], null, animateOnComplete);
			}
		}

		/// <summary>
		/// After the first choice, its reply is shown with the follow-up choices of the same position.
		/// </summary>
		public IEnumerator DialogueTree(string text, List<(string, UnityAction)> responses, List<string> responseTexts, List<List<(string, UnityAction)>> nextResponses)
		{
			yield return DialogueTreeChain(text, responses, responseTexts, nextResponses, null);
		}

		/// <summary>
		/// Like DialogueTree, and the follow-up choice then shows its own reply from nextResponseTexts.
		/// </summary>
		public IEnumerator DialogueTreeChain(string text, List<(string, UnityAction)> responses, List<string> responseTexts, List<List<(string, UnityAction)>> nextResponses, List<List<string>> nextResponseTexts, bool animateOnComplete = false)
		{
			int first = -1;
			yield return ShowNode(text, responses, false, i => first = i);
			if (first < 0 || responseTexts == null || first >= responseTexts.Count)
			{
				yield break;
			}
			List<(string, UnityAction)> next = nextResponses != null && first < nextResponses.Count ? nextResponses[first] : null;
			int second = -1;
			bool hasReplies = next != null && next.Count > 0 && nextResponseTexts != null && first < nextResponseTexts.Count;
			yield return ShowNode(responseTexts[first], next, !hasReplies && animateOnComplete, i => second = i);
			if (hasReplies && second >= 0 && second < nextResponseTexts[first].Count)
			{
				yield return ShowNode(nextResponseTexts[first][second], null, animateOnComplete);
			}
		}
	}
}
