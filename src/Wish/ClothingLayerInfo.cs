/*
 * A serializable pairing of one clothing layer with an array of sprites.
 */
using System;
using UnityEngine;

namespace Wish
{
	[Serializable]
	public class ClothingLayerInfo
	{
		public ClothingLayer clothingLayer;
		public Sprite[] sprites;
	}
}
