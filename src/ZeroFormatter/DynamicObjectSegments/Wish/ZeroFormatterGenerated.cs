/*
 * Converts the settings object and the small Wish structs to and from ZeroFormatter byte arrays.
 * The settings formatter writes a header of offsets followed by each indexed property. On reading,
 * it returns an object segment over those bytes instead of decoding each field. The struct
 * formatters write their fields back to back at a fixed width and read them in the same order,
 * adding each field's size to byteSize. Each struct formatter looks up its per-field default
 * formatters for the resolver once, in its constructor.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;
using ZeroFormatter.Segments;

namespace ZeroFormatter.DynamicObjectSegments.Wish{
	public class UserSettingsFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.UserSettings> where TTypeResolver : ITypeResolver, new(){
		/// <summary>
		/// A null length tells callers the size varies, since the key-binding dictionary and the
		/// null marker change how many bytes are written.
		/// </summary>
		public override int? GetLength(){
			return null;
		}
		public override int Serialize(ref byte[] bytes, int offset, global::Wish.UserSettings value){
			// A value that came from Deserialize is already a segment over bytes. It serializes
			// itself, skipping the property-by-property path below.
			IZeroFormatterSegment segment = value as IZeroFormatterSegment;
			if(segment != null){
				return segment.Serialize(ref bytes, offset);
			}
			// Null is stored as a bare length of -1 that takes 4 bytes, and Deserialize checks for
			// the same marker.
			if(value == null){
				BinaryUtil.WriteInt32(ref bytes, offset, -1);
				return 4;
			}
			int startOffset = offset;
			// Reserves the header: a 4-byte total size, a 4-byte last index, and one 4-byte offset
			// for each index 0 to 10, so 4 + 4 + 11 × 4 = 52. Adding a property at index 11 would
			// need 56 here and 11 in WriteSize.
			offset += 52;
			// Each call writes one property after the header and records its position in the
			// header slot for its index. It returns the bytes written, so offset moves past the
			// property. The indices must match the Index attributes on UserSettings.
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, float>(ref bytes, startOffset, offset, 0, value.MasterAudioLevel);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, float>(ref bytes, startOffset, offset, 1, value.MusicAudioLevel);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, float>(ref bytes, startOffset, offset, 2, value.SoundEffectsAudioLevel);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, float>(ref bytes, startOffset, offset, 3, value.AmbientSoundAudioLevel);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.SerializedVector4Int>(ref bytes, startOffset, offset, 4, value.Resolution);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 5, value.Zoom);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, bool>(ref bytes, startOffset, offset, 6, value.PauseDuringDialogue);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, bool>(ref bytes, startOffset, offset, 7, value.PauseDuringCutscenes);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, bool>(ref bytes, startOffset, offset, 8, value.EnableCheats);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 9, value.DaySpeed);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, Dictionary<global::Wish.Button, global::Wish.ButtonData>>(ref bytes, startOffset, offset, 10, value.keyBinds);
			// Fills in the total size and last index at startOffset, then returns the byte count
			// for the whole object.
			return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 10);
		}
		public override global::Wish.UserSettings Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize){
			// The first 4 bytes hold either the object's total length or the -1 null marker.
			byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
			if(byteSize == -1){
				byteSize = 4;
				return null;
			}
			// Only the length is read here. The properties are left to the segment built over that
			// byte range, and the tracker is passed along to it.
			return new UserSettingsObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
		}
	}

	public class SerializedVector2IntFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.SerializedVector2Int> where TTypeResolver : ITypeResolver, new(){
		private readonly Formatter<TTypeResolver, int> formatter0;
		private readonly Formatter<TTypeResolver, int> formatter1;
		/// <summary>
		/// Returns true only when every field formatter reports that it needs no dirty tracking.
		/// </summary>
		public override bool NoUseDirtyTracker{
			get{
				return formatter0.NoUseDirtyTracker && formatter1.NoUseDirtyTracker;
			}
		}
		/// <summary>
		/// The per-field formatters are looked up once, so Serialize and Deserialize don't resolve
		/// them on every call.
		/// </summary>
		public SerializedVector2IntFormatter(){
			formatter0 = Formatter<TTypeResolver, int>.Default;
			formatter1 = Formatter<TTypeResolver, int>.Default;
		}
		public override int? GetLength(){
			// Two 4-byte ints give an encoded size of 8 bytes.
			return 8;
		}
		public override int Serialize(ref byte[] bytes, int offset, global::Wish.SerializedVector2Int value){
			// Growing the array once for the full width lets the field writes that follow fit
			// without another resize.
			BinaryUtil.EnsureCapacity(ref bytes, offset, 8);
			int startOffset = offset;
			offset += formatter0.Serialize(ref bytes, offset, value.x);
			offset += formatter1.Serialize(ref bytes, offset, value.y);
			// Returns the bytes written, 8 for two ints, which callers add to their own offset.
			return offset - startOffset;
		}
		public override global::Wish.SerializedVector2Int Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize){
			byteSize = 0;
			int size;
			// Fields are read in the order Serialize wrote them, and byteSize accumulates each
			// field's size to reach 8.
			int x = formatter0.Deserialize(ref bytes, offset, tracker, out size);
			offset += size;
			byteSize += size;
			int y = formatter1.Deserialize(ref bytes, offset, tracker, out size);
			offset += size;
			byteSize += size;
			return new global::Wish.SerializedVector2Int(x, y);
		}
	}

	public class SerializedVector3Formatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.SerializedVector3> where TTypeResolver : ITypeResolver, new(){
		private readonly Formatter<TTypeResolver, float> formatter0;
		private readonly Formatter<TTypeResolver, float> formatter1;
		private readonly Formatter<TTypeResolver, float> formatter2;
		public override bool NoUseDirtyTracker{
			get{
				return formatter0.NoUseDirtyTracker && formatter1.NoUseDirtyTracker && formatter2.NoUseDirtyTracker;
			}
		}
		public SerializedVector3Formatter(){
			formatter0 = Formatter<TTypeResolver, float>.Default;
			formatter1 = Formatter<TTypeResolver, float>.Default;
			formatter2 = Formatter<TTypeResolver, float>.Default;
		}
		public override int? GetLength(){
			// Three 4-byte floats make 12 bytes.
			return 12;
		}
		public override int Serialize(ref byte[] bytes, int offset, global::Wish.SerializedVector3 value){
			BinaryUtil.EnsureCapacity(ref bytes, offset, 12);
			int startOffset = offset;
			offset += formatter0.Serialize(ref bytes, offset, value.x);
			offset += formatter1.Serialize(ref bytes, offset, value.y);
			offset += formatter2.Serialize(ref bytes, offset, value.z);
			return offset - startOffset;
		}
		public override global::Wish.SerializedVector3 Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize){
			byteSize = 0;
			int size;
			float x = formatter0.Deserialize(ref bytes, offset, tracker, out size);
			offset += size;
			byteSize += size;
			float y = formatter1.Deserialize(ref bytes, offset, tracker, out size);
			offset += size;
			byteSize += size;
			// z is read last because it was written last, and byteSize ends at 12.
			float z = formatter2.Deserialize(ref bytes, offset, tracker, out size);
			offset += size;
			byteSize += size;
			return new global::Wish.SerializedVector3(x, y, z);
		}
	}

	public class SerializedVector2Formatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.SerializedVector2> where TTypeResolver : ITypeResolver, new(){
		private readonly Formatter<TTypeResolver, float> formatter0;
		private readonly Formatter<TTypeResolver, float> formatter1;
		public override bool NoUseDirtyTracker{
			get{
				return formatter0.NoUseDirtyTracker && formatter1.NoUseDirtyTracker;
			}
		}
		public SerializedVector2Formatter(){
			formatter0 = Formatter<TTypeResolver, float>.Default;
			formatter1 = Formatter<TTypeResolver, float>.Default;
		}
		public override int? GetLength(){
			return 8;
		}
		public override int Serialize(ref byte[] bytes, int offset, global::Wish.SerializedVector2 value){
			BinaryUtil.EnsureCapacity(ref bytes, offset, 8);
			int startOffset = offset;
			offset += formatter0.Serialize(ref bytes, offset, value.x);
			offset += formatter1.Serialize(ref bytes, offset, value.y);
			return offset - startOffset;
		}
		public override global::Wish.SerializedVector2 Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize){
			byteSize = 0;
			int size;
			float x = formatter0.Deserialize(ref bytes, offset, tracker, out size);
			offset += size;
			byteSize += size;
			float y = formatter1.Deserialize(ref bytes, offset, tracker, out size);
			offset += size;
			byteSize += size;
			return new global::Wish.SerializedVector2(x, y);
		}
	}

	public class SerializedVector4IntFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.SerializedVector4Int> where TTypeResolver : ITypeResolver, new(){
		private readonly Formatter<TTypeResolver, int> formatter0;
		private readonly Formatter<TTypeResolver, int> formatter1;
		private readonly Formatter<TTypeResolver, int> formatter2;
		private readonly Formatter<TTypeResolver, int> formatter3;
		public override bool NoUseDirtyTracker{
			get{
				return formatter0.NoUseDirtyTracker && formatter1.NoUseDirtyTracker && formatter2.NoUseDirtyTracker && formatter3.NoUseDirtyTracker;
			}
		}
		public SerializedVector4IntFormatter(){
			formatter0 = Formatter<TTypeResolver, int>.Default;
			formatter1 = Formatter<TTypeResolver, int>.Default;
			formatter2 = Formatter<TTypeResolver, int>.Default;
			formatter3 = Formatter<TTypeResolver, int>.Default;
		}
		public override int? GetLength(){
			// Four 4-byte ints make 16 bytes, which is the size of a saved Resolution.
			return 16;
		}
		public override int Serialize(ref byte[] bytes, int offset, global::Wish.SerializedVector4Int value){
			BinaryUtil.EnsureCapacity(ref bytes, offset, 16);
			int startOffset = offset;
			offset += formatter0.Serialize(ref bytes, offset, value.x);
			offset += formatter1.Serialize(ref bytes, offset, value.y);
			offset += formatter2.Serialize(ref bytes, offset, value.z);
			offset += formatter3.Serialize(ref bytes, offset, value.w);
			return offset - startOffset;
		}
		public override global::Wish.SerializedVector4Int Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize){
			byteSize = 0;
			int size;
			// Reading in x, y, z, w order matches Serialize, and byteSize ends at 16.
			int x = formatter0.Deserialize(ref bytes, offset, tracker, out size);
			offset += size;
			byteSize += size;
			int y = formatter1.Deserialize(ref bytes, offset, tracker, out size);
			offset += size;
			byteSize += size;
			int z = formatter2.Deserialize(ref bytes, offset, tracker, out size);
			offset += size;
			byteSize += size;
			int w = formatter3.Deserialize(ref bytes, offset, tracker, out size);
			offset += size;
			byteSize += size;
			return new global::Wish.SerializedVector4Int(x, y, z, w);
		}
	}

	public class StatFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.Stat> where TTypeResolver : ITypeResolver, new(){
		private readonly Formatter<TTypeResolver, global::Wish.StatType> formatter0;
		private readonly Formatter<TTypeResolver, float> formatter1;
		public override bool NoUseDirtyTracker{
			get{
				return formatter0.NoUseDirtyTracker && formatter1.NoUseDirtyTracker;
			}
		}
		public StatFormatter(){
			formatter0 = Formatter<TTypeResolver, global::Wish.StatType>.Default;
			formatter1 = Formatter<TTypeResolver, float>.Default;
		}
		public override int? GetLength(){
			// The total is 8 bytes: the StatType value followed by the 4-byte float, so the type's
			// formatter accounts for the other 4.
			return 8;
		}
		public override int Serialize(ref byte[] bytes, int offset, global::Wish.Stat value){
			BinaryUtil.EnsureCapacity(ref bytes, offset, 8);
			int startOffset = offset;
			// statType goes first and value second, matching Index 0 and 1 on Stat and the read
			// order in Deserialize.
			offset += formatter0.Serialize(ref bytes, offset, value.statType);
			offset += formatter1.Serialize(ref bytes, offset, value.value);
			return offset - startOffset;
		}
		public override global::Wish.Stat Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize){
			byteSize = 0;
			int size;
			// The two fields are read from consecutive positions. Swapping these reads would put
			// the type bytes into the amount and the reverse.
			global::Wish.StatType statType = formatter0.Deserialize(ref bytes, offset, tracker, out size);
			offset += size;
			byteSize += size;
			float value = formatter1.Deserialize(ref bytes, offset, tracker, out size);
			offset += size;
			byteSize += size;
			return new global::Wish.Stat(statType, value);
		}
	}
}
