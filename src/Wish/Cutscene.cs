using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using TMPro;

namespace Wish
{
	public partial class Cutscene : MonoBehaviour
	{
		public static bool Active { get; set; }
		public static bool WithinMultipartCutscene { get; set; }
		public static bool InInstancedCustcene { get; set; }
		public virtual Progress Progress { get; set; }
		public virtual Progress _cutsceneProgress { get; set; }
		public virtual int Order { get; set; }
		public virtual void Initialize() { throw new System.NotImplementedException(); }
		public virtual void Begin() { throw new System.NotImplementedException(); }
		protected virtual IEnumerator SceneRoutine() { throw new System.NotImplementedException(); }
		public virtual void Complete() { throw new System.NotImplementedException(); }
		protected virtual void Skip() { throw new System.NotImplementedException(); }
		protected virtual void FixedUpdate() { throw new System.NotImplementedException(); }
		public virtual bool CheckProgress() { throw new System.NotImplementedException(); }
		public virtual void Continue() { throw new System.NotImplementedException(); }
		public virtual IEnumerator WaitForContinue() { throw new System.NotImplementedException(); }
		public virtual IEnumerator DialogueSingleNoResponse(string text, bool small = false) { throw new System.NotImplementedException(); }
		public virtual IEnumerator DialogueSingle(string text, List<(string, UnityAction)> responses, bool small = false) { throw new System.NotImplementedException(); }
		public virtual IEnumerator DialogueSingleWithResponse(string text, List<(string, UnityAction)> responses, List<string> responseTexts, bool small = false) { throw new System.NotImplementedException(); }
		public virtual IEnumerator DialogueTree(string text, List<(string, UnityAction)> responses, List<string> responseTexts, List<List<(string, UnityAction)>> nextResponses) { throw new System.NotImplementedException(); }
		public virtual IEnumerator DialogueTreeChain(string text, List<(string, UnityAction)> responses, List<string> responseTexts, List<List<(string, UnityAction)>> nextResponses, List<List<string>> nextResponseTexts, bool small = false) { throw new System.NotImplementedException(); }
	}
}
