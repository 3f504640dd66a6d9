/*
 * Serializable record pairing an hour with a global light intensity and colour.
 */
using System;
using UnityEngine;

namespace Wish
{
	[Serializable]
	public class LightSettings
	{
		public int hour;
		public float globalLightIntensity;
		public Color globalLightColor;
	}
}
