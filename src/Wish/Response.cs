using UnityEngine.Events;

namespace Wish
{
	/// <summary>
	/// One choice of a dialogue node: its text, computed when shown, the action it runs, and whether
	/// it can be picked.
	/// </summary>
	public class Response
	{
		public StringFunction responseText;
		public UnityAction action;
		public bool enabled { get; set; } = true;
	}
}
