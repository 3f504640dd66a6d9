// Stand-in for the Unity engine: LayerMask. Built-in layers keep Unity's numbers; the game's own
// layer names get the user layers from 8 on, in the order they are first asked for.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct LayerMask
	{
		private static readonly List<string> Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
		private int _mask;
		public int value { get => _mask; set => _mask = value; }
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = Names.IndexOf(layerName);
			if (i >= 0) return i;
			if (Names.Count >= 32) return -1;
			Names.Add(layerName);
			return Names.Count - 1;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < Names.Count ? Names[layer] ?? "" : ""; }
		public static implicit operator int(LayerMask mask) { return mask._mask; }
		public static implicit operator LayerMask(int mask) { return new LayerMask { _mask = mask }; }
	}
}
