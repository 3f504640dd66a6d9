/*
 * Presents a serialized UserSettings record as an object backed by its original buffer. Eleven
 * fields at indices 0 to 10 fall into two groups. The floats, ints and bools are fixed-size and go
 * through ObjectSegmentHelper by index. Resolution at index 4 and keyBinds at index 10 are
 * variable-length and each lives in a CacheSegment built from its slice. All of them share one
 * child DirtyTracker. Serialize copies the buffer unchanged when nothing is dirty and no fixed
 * fields were missing. Otherwise it writes a 52-byte header and then every field in index order.
 */
using System;
using ZeroFormatter;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class UserSettingsObjectSegment<TTypeResolver> : global::Wish.UserSettings, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// Widths for indices 0 to 10: four 4-byte floats, 0 for Resolution at 4, 4 for Zoom, three
        /// 1-byte bools at 6 to 8, 4 for DaySpeed, and 0 for keyBinds at 10.
        /// </summary>
        static readonly int[] __elementSizes = new int[] { 4, 4, 4, 4, 0, 4, 1, 1, 1, 4, 0 };

        readonly System.ArraySegment<byte> __originalBytes;
        readonly ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        readonly byte[] __extraFixedBytes;

        /// <summary>
        /// Both cache segments take the shared tracker, so their state is tied to the same dirty
        /// flag the fixed setters use.
        /// </summary>
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::Wish.SerializedVector4Int> _Resolution;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<global::Wish.Button, global::Wish.ButtonData>> _keyBinds;

        public override float MasterAudioLevel
        {
            // Fixed-field indices must match their slots in __elementSizes and in Serialize; a
            // mismatch reads or writes the wrong bytes.
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, float>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, float>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override float MusicAudioLevel
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, float>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, float>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override float SoundEffectsAudioLevel
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, float>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, float>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override float AmbientSoundAudioLevel
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, float>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, float>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override global::Wish.SerializedVector4Int Resolution
        {
            // Resolution is held in the index-4 cache segment rather than read by offset.
            get { return _Resolution.Value; }
            set { _Resolution.Value = value; }
        }

        public override int Zoom
        {
            // Zoom is at index 5 because index 4 belongs to Resolution; fixed-field indices here
            // are not contiguous.
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 5, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 5, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override bool PauseDuringDialogue
        {
            // Indices 6 to 8 are the three 1-byte bools.
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, bool>(__originalBytes, 6, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, bool>(__originalBytes, 6, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override bool PauseDuringCutscenes
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, bool>(__originalBytes, 7, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, bool>(__originalBytes, 7, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override bool EnableCheats
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, bool>(__originalBytes, 8, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, bool>(__originalBytes, 8, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override int DaySpeed
        {
            // DaySpeed at index 9 is the last fixed field; index 10 is keyBinds.
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 9, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 9, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override System.Collections.Generic.Dictionary<global::Wish.Button, global::Wish.ButtonData> keyBinds
        {
            // keyBinds reads and writes through the index-10 cache segment.
            get { return _keyBinds.Value; }
            set { _keyBinds.Value = value; }
        }

        public UserSettingsObjectSegment(ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            var originalBytesArray = originalBytes.Array;
            __originalBytes = originalBytes;
            // Creates the child tracker that every property and both cache segments report to.
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            // Last field index present in the stored binary, read after the 4-byte size.
            __binaryLastIndex = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref originalBytesArray, originalBytes.Offset + 4);
            // 10 is the highest index this type has; older or shorter binaries get extra storage
            // for the fixed fields they lack.
            __extraFixedBytes = ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 10, __elementSizes);
            // GetSegment takes the slice for index 4 from the original bytes and passes the shared
            // tracker.
            _Resolution = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::Wish.SerializedVector4Int>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 4, __binaryLastIndex, __tracker));
            // Same for keyBinds, using the slice at index 10.
            _keyBinds = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<global::Wish.Button, global::Wish.ButtonData>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 10, __binaryLastIndex, __tracker));
        }

        public bool CanDirectCopy()
        {
            return !__tracker.IsDirty;
        }

        public System.ArraySegment<byte> GetBufferReference()
        {
            return __originalBytes;
        }

        public int Serialize(ref byte[] targetBytes, int offset)
        {
            // A set value or a missing fixed field means the stored bytes are stale, so the record
            // is rebuilt.
            if ((__extraFixedBytes != null) || (__tracker.IsDirty))
            {
                var startOffset = offset;
                // 52 = 8 bytes for size and last index + 11 offsets × 4 for indices 0 through 10.
                offset += 52;
                // Each call writes at the running offset and adds its length; the index order here
                // sets the layout of the output.
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, float>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, float>(ref targetBytes, startOffset, offset, 1, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, float>(ref targetBytes, startOffset, offset, 2, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, float>(ref targetBytes, startOffset, offset, 3, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // Cache-segment fields use SerializeCacheSegment, which takes the segment field by
                // ref.
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, global::Wish.SerializedVector4Int>(ref targetBytes, startOffset, offset, 4, ref _Resolution);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 5, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, bool>(ref targetBytes, startOffset, offset, 6, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, bool>(ref targetBytes, startOffset, offset, 7, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, bool>(ref targetBytes, startOffset, offset, 8, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 9, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // keyBinds at index 10 comes last, so its length completes the total.
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<global::Wish.Button, global::Wish.ButtonData>>(ref targetBytes, startOffset, offset, 10, ref _keyBinds);
                // Writes the header for last index 10 and returns the byte count.
                return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 10);
            }
            else
            {
                // Unedited and complete, so the original bytes are copied whole.
                return ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
