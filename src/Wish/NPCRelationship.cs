/*
 * Serializable pair of an NPC name and a float relationship value.
 */
using System;

namespace Wish
{
	[Serializable]
	public class NPCRelationship
	{
		public string NPCname;
		public float relationship;
	}
}
