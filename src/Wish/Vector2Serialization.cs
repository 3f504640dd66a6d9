/*
 * These plain structs mirror Unity's vector types field for field, so ZeroFormatter can store
 * them, and each converts back to its Unity type. Their Index order fixes the byte order their
 * formatters use.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;

using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;
using ZeroFormatter.Segments;
using ZeroFormatter.Comparers;


namespace Wish{
	[ZeroFormattable]
	public struct SerializedVector2Int{
		/// <summary>
		/// The indices must stay x then y, because the formatter writes and reads the fields in
		/// that sequence.
		/// </summary>
		[Index(0)] public int x;
		[Index(1)] public int y;
		public SerializedVector2Int(int x, int y){
			this.x = x;
			this.y = y;
		}
		public Vector2Int ToVector2Int(){
			return new Vector2Int(x,y);
		}
	}
	[ZeroFormattable]
	public struct SerializedVector3{
		[Index(0)]public float x;
		[Index(1)]public float y;
		[Index(2)]public float z;
		public SerializedVector3(float x, float y, float z){
			this.x = x; this.y = y; this.z = z;
		}
		public Vector3 ToVector3(){
			return new Vector3(x,y,z);
		}
	}
	[ZeroFormattable]
	public struct SerializedVector2{
		[Index(0)]public float x;
		[Index(1)]public float y;
		public SerializedVector2(float x, float y){
			this.x = x; this.y = y;
		}
		public Vector2 ToVector2(){
			return new Vector2(x,y);
		}
	}
	[ZeroFormattable]
	public struct SerializedVector4Int{
		[Index(0)] public int x;
		[Index(1)] public int y;
		[Index(2)] public int z;
		[Index(3)] public int w;
		public SerializedVector4Int(int x, int y, int z, int w){
			this.x = x; this.y = y; this.z = z; this.w = w;
		}
		/// <summary>
		/// The int components become floats in a Vector4. Values are exact for magnitudes up to
		/// 16,777,216 (2^24).
		/// </summary>
		public Vector4 ToVector4(){
			return new Vector4(x,y,z,w);
		}
	}
}
