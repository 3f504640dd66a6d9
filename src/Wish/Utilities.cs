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
	public static partial class Utilities
	{
		public static int GetStableHashCode(this string str) { throw new System.NotImplementedException(); }
		public static bool Chance(float chance) { throw new System.NotImplementedException(); }
		public static int Mod(int x, int m) { throw new System.NotImplementedException(); }
		public static Vector2 MousePosition() { throw new System.NotImplementedException(); }
		public static Vector2 MousePositionFloat() { throw new System.NotImplementedException(); }
		public static Vector2 MousePositionExact() { throw new System.NotImplementedException(); }
		public static Vector2Int MousePositionInt() { throw new System.NotImplementedException(); }
		public static List<EnemyAI> EnemyCast(Vector2 position, int layerMask) { throw new System.NotImplementedException(); }
		public static List<AI> NPCCast(Vector2 position, int layerMask) { throw new System.NotImplementedException(); }
		public static bool BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) { throw new System.NotImplementedException(); }
		public static Quaternion RotationFromDirection(Direction direction) { throw new System.NotImplementedException(); }
		public static Vector3 ScaleFromDirection(Direction direction) { throw new System.NotImplementedException(); }
		public static Vector3 OffsetFromDirection(Direction direction) { throw new System.NotImplementedException(); }
		public static float Angle(Vector2 to, Vector2 from) { throw new System.NotImplementedException(); }
		public static float AngleFromOffset(Vector2 offset) { throw new System.NotImplementedException(); }
		public static float DirectionFrom(Vector2 location, Vector2 from) { throw new System.NotImplementedException(); }
		public static void DrawBox(Vector3 position, Vector2 size) { throw new System.NotImplementedException(); }
		public static GameObject FindObject(GameObject parent, string name) { throw new System.NotImplementedException(); }
		public static string RemoveWhitespace(string str) { throw new System.NotImplementedException(); }
		public static T RandomItem<T>(this List<T> list) { throw new System.NotImplementedException(); }
		public static List<T> Clone<T>(this List<T> list) { throw new System.NotImplementedException(); }
		public static List<T> Find<T>() { throw new System.NotImplementedException(); }
		public static void Shuffle<T>(List<T> list) { throw new System.NotImplementedException(); }
		public static Vector2 ToVector2(this Vector2Int v) { throw new System.NotImplementedException(); }
		public static Vector2 ToVector2(this Vector3Int v) { throw new System.NotImplementedException(); }
		public static void SetToPlayerScene(this Transform transform) { throw new System.NotImplementedException(); }
		public static void DOUIOpen(this Transform transform) { throw new System.NotImplementedException(); }
		public static Vector2 DirectionFromMouse(Vector3 mousePosition, Vector3 arg1) { throw new System.NotImplementedException(); }
	}
}
