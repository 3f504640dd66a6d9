/*
 * Stores a profession's experience, skill nodes and skill points as a ZeroFormatter object
 * segment, and converts between experience and level. Nodes are keyed by a stable hash of their
 * name; GetNode also counts nodes held in the static multiplayerNodes table, shared by every
 * Profession. Level is not stored and is meant to be derived from experience with GetLevelFromExp.
 * The level curve needs 100 experience for level 2 and 1.37 times more per level after that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;
using ZeroFormatter.Segments;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
	public class ProfessionFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.Profession>
		where TTypeResolver : ITypeResolver, new()
	{
		public override int? GetLength()
		{
			return null;
		}

		public override int Serialize(ref byte[] bytes, int offset, global::Wish.Profession value)
		{
			var objSegment = value as IZeroFormatterSegment;
			if (objSegment != null)
			{
				return objSegment.Serialize(ref bytes, offset);
			}

			if (value == null)
			{
				BinaryUtil.WriteInt32(ref bytes, offset, -1);
				return 4;
			}
			var startOffset = offset;
			// Three slots give a 20-byte header before experience.
			offset += 8 + (4 * 3); // byteSize + lastIndex + index offsets

			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, float>(ref bytes, startOffset, offset, 0, value.experience);
			// The raw nodes property is written, which may be null, while Nodes is only the lazy
			// accessor.
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, Dictionary<int, bool>>(ref bytes, startOffset, offset, 1, value.nodes);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 2, value.skillPoints);
			return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 2);
		}

		public override global::Wish.Profession Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
		{
			byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
			if (byteSize == -1)
			{
				byteSize = 4;
				return null;
			}

			return new ProfessionObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
		}
	}
}

namespace Wish
{
	[ZeroFormattable]
	public class Profession
	{
		const float EXP_RATE = 0.37f;

		[Index(00)]
		public virtual float experience { get; set; }

		[IgnoreFormat]
		public int level { get; set; }

		[IgnoreFormat]
		public Dictionary<int, bool> Nodes
		{
			get
			{
				// Rebuilds the dictionary if nodes was set to null, so callers of Nodes never get
				// null.
				if (nodes == null)
				{
					nodes = new Dictionary<int, bool>();
				}
				return nodes;
			}
		}

		public void SetNode(string node, bool active)
		{
			// Keys are stable hashes, so two names with the same hash share one entry.
			Nodes[Utilities.GetStableHashCode(node)] = active;
		}

		public bool GetNode(string node, bool checkMultiplayer = true)
		{
			int hash = Utilities.GetStableHashCode(node);
			
			bool value;
			int count;
			// A node is on if it is set true locally, or, when checkMultiplayer is true, if its
			// multiplayer count is above zero.
			return (Nodes.TryGetValue(hash, out value) && value)
				|| (checkMultiplayer && multiplayerNodes.TryGetValue(hash, out count) && count > 0);
		}

		[Index(01)]
		public virtual Dictionary<int, bool> nodes { get; set; } = new Dictionary<int, bool>();

		[Index(02)]
		public virtual int skillPoints { get; set; }

		public static int GetLevelFromExp(float exp)
		{
			// The 1.001 keeps exact thresholds from rounding down: exp 100 gives about 2.001, so
			// level 2; exp 0 gives level 1.
			return (int)(3.17651f * Mathf.Log(0.0037f * (270.27026f + exp)) + 1.001f);
		}

		public static float GetExpFromLevel(int level)
		{
			// Level 1 gives 0, level 2 gives 100 and level 3 about 237.
			return 270.27026f * Mathf.Pow(1.37f, level - 1) - 270.27026f;
		}

		public static float GetLevelPercentFromExp(float exp, out string expString)
		{
			// For exp 150 the level is 2, levelExp is 50 and levelFullExp 137, so it returns about
			// 0.365 with "50/137".
			int lastLevel = GetLevelFromExp(exp);
			float nextLevelExp = GetExpFromLevel(lastLevel + 1);
			float levelExp = exp - GetExpFromLevel(lastLevel);
			float levelFullExp = nextLevelExp - GetExpFromLevel(lastLevel);
			expString = $"{Mathf.RoundToInt(levelExp)}/{Mathf.RoundToInt(levelFullExp)}";
			return levelExp / levelFullExp;
		}

		/// <summary>
		/// Maps a node hash to how many holders have it; it is static, so it is shared by all
		/// professions.
		/// </summary>
		public static Dictionary<int, int> multiplayerNodes = new Dictionary<int, int>();
	}
}
