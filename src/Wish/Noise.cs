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
	public static partial class Noise
	{
		public static float GetNoise(float x, float y) { throw new System.NotImplementedException(); }
		public static float GetNoise(float x, float y, float z) { throw new System.NotImplementedException(); }
	}
}
