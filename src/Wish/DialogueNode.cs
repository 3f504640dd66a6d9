using System;
using System.Collections.Generic;

namespace Wish
{
	/// <summary>
	/// One dialogue step: the lines shown one after another, and the responses offered on the last.
	/// </summary>
	public class DialogueNode
	{
		public List<string> dialogueText { get; set; } = new List<string>();
		public Dictionary<int, Response> responses { get; set; }

		/// <summary>
		/// A "[]" inside a line splits it into separate lines; empty parts are dropped.
		/// </summary>
		public void ProcessText()
		{
			if (dialogueText == null)
			{
				dialogueText = new List<string>();
				return;
			}
			List<string> lines = new List<string>();
			foreach (string text in dialogueText)
			{
				if (text == null)
				{
					continue;
				}
				foreach (string part in text.Split(new[] { "[]" }, StringSplitOptions.None))
				{
					if (part.Trim().Length > 0)
					{
						lines.Add(part);
					}
				}
			}
			dialogueText = lines;
		}
	}
}
