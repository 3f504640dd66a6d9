/*
 * Serializable data pairing character and world progress token lists with one sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
	[Serializable]
	public class ProgressBasedinformation
	{
		public List<Progress> characterProgressToken;
		public List<Progress> worldProgressToken;
		public Sprite sprite;
	}
}
