/*
 * Presents a serialized character record as a live Wish.CharacterData by overriding each property
 * to work on the original byte buffer. The constructor reads the stored last index from the record
 * header and gives each variable-length member (indices 0–2, 4, 6, 7 and 9–13) a CacheSegment over
 * its slice. It deserializes the pet at index 14 immediately. The fixed-size members at indices 3,
 * 5, 8 and 15 are read and written in place through ObjectSegmentHelper. All members share one
 * child DirtyTracker, and Serialize copies the original bytes unchanged unless something is dirty
 * or extra fixed bytes exist, in which case it rebuilds the record member by member.
 */
using System;
using ZeroFormatter;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    /// <summary>
    /// TTypeResolver is forwarded to every CacheSegment and ObjectSegmentHelper call, so all
    /// members are formatted through the same resolver type.
    /// </summary>
    public class CharacterDataObjectSegment<TTypeResolver> : global::Wish.CharacterData, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// The whole serialized record, header included. It is kept unchanged so unmodified data
        /// can be copied back out and fixed-size members can be read from it.
        /// </summary>
        readonly System.ArraySegment<byte> __originalBytes;
        readonly ZeroFormatter.DirtyTracker __tracker;
        /// <summary>
        /// Highest member index present in the buffer, read from the Int32 at offset 4 of the
        /// record and passed to every helper call alongside the index being accessed.
        /// </summary>
        readonly int __binaryLastIndex;
        /// <summary>
        /// Built by CreateExtraFixedBytes from the stored last index and __elementSizes. Whenever
        /// it is non-null, Serialize never takes the direct-copy path.
        /// </summary>
        readonly byte[] __extraFixedBytes;

        /// <summary>
        /// Each CacheSegment wraps the slice of one variable-length member and is bound to
        /// __tracker. The matching properties below just forward Value to it.
        /// </summary>
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, string> _characterName;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<byte, string>> _styleData;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, global::Wish.InventoryItemData>> _items;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::Wish.SerializedVector2> _position;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<int, int>> _foodStats;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<int, byte[]>> _progress;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<string, float>> _relationships;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<global::Wish.ProfessionType, global::Wish.Profession>> _professions;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, byte[]>>> _questData;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<global::Wish.StatType, float>> _statBonuses;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<string, global::Wish.MailData>> _mail;
        /// <summary>
        /// The pet is held as a plain deserialized object rather than a CacheSegment, so its setter
        /// has to mark the tracker dirty itself.
        /// </summary>
        global::Wish.PetItem _pet;

        public override string characterName
        {
            get
            {
                return _characterName.Value;
            }

            set
            {
                _characterName.Value = value;
            }
        }


        public override System.Collections.Generic.Dictionary<byte, string> styleData
        {
            get
            {
                return _styleData.Value;
            }

            set
            {
                _styleData.Value = value;
            }
        }


        public override System.Collections.Generic.Dictionary<short, global::Wish.InventoryItemData> items
        {
            get
            {
                return _items.Value;
            }

            set
            {
                _items.Value = value;
            }
        }


        /// <summary>
        /// Fixed-size members like this bool at index 3 have no backing field. Get and set go
        /// straight through ObjectSegmentHelper with the member's index, the stored last index, the
        /// extra fixed bytes and the tracker.
        /// </summary>
        public override bool male
        {
            get
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, bool>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, bool>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }


        public override global::Wish.SerializedVector2 position
        {
            get
            {
                return _position.Value;
            }

            set
            {
                _position.Value = value;
            }
        }


        /// <summary>
        /// sceneID at index 5 is the only 4-byte fixed member, matching __elementSizes[5] = 4.
        /// </summary>
        public override int sceneID
        {
            get
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 5, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 5, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }


        public override System.Collections.Generic.Dictionary<int, int> foodStats
        {
            get
            {
                return _foodStats.Value;
            }

            set
            {
                _foodStats.Value = value;
            }
        }


        public override System.Collections.Generic.Dictionary<int, byte[]> progress
        {
            get
            {
                return _progress.Value;
            }

            set
            {
                _progress.Value = value;
            }
        }


        /// <summary>
        /// race is a 1-byte member at index 8, matching __elementSizes[8] = 1.
        /// </summary>
        public override byte race
        {
            get
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, byte>(__originalBytes, 8, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, byte>(__originalBytes, 8, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }


        public override System.Collections.Generic.Dictionary<string, float> relationships
        {
            get
            {
                return _relationships.Value;
            }

            set
            {
                _relationships.Value = value;
            }
        }


        public override System.Collections.Generic.Dictionary<global::Wish.ProfessionType, global::Wish.Profession> professions
        {
            get
            {
                return _professions.Value;
            }

            set
            {
                _professions.Value = value;
            }
        }


        public override System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, byte[]>> questData
        {
            get
            {
                return _questData.Value;
            }

            set
            {
                _questData.Value = value;
            }
        }


        public override System.Collections.Generic.Dictionary<global::Wish.StatType, float> statBonuses
        {
            get
            {
                return _statBonuses.Value;
            }

            set
            {
                _statBonuses.Value = value;
            }
        }


        public override System.Collections.Generic.Dictionary<string, global::Wish.MailData> mail
        {
            get
            {
                return _mail.Value;
            }

            set
            {
                _mail.Value = value;
            }
        }


        /// <summary>
        /// Returns the object deserialized in the constructor or the last value assigned. Its slot
        /// in the buffer is not read again here.
        /// </summary>
        public override global::Wish.PetItem pet
        {
            get
            {
                return _pet;
            }

            set
            {
                // Dirty is raised so Serialize rebuilds the record instead of copying the original
                // bytes, which still hold the old pet.
                __tracker.Dirty();
                _pet = value;
            }
        }


        /// <summary>
        /// characterIndex sits at index 15, the same highest index passed to CreateExtraFixedBytes
        /// and WriteSize.
        /// </summary>
        public override byte characterIndex
        {
            get
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, byte>(__originalBytes, 15, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, byte>(__originalBytes, 15, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }


        /// <summary>
        /// The slice must start at the record header, because the last index is read at
        /// originalBytes.Offset + 4.
        /// </summary>
        public CharacterDataObjectSegment(ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            var originalBytesArray = originalBytes.Array;
            __originalBytes = originalBytes;
            // A child of the caller's tracker is created and shared by every member segment, so a
            // change to any member makes this record dirty.
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            // This must run before the calls below, since each of them takes __binaryLastIndex.
            __binaryLastIndex = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref originalBytesArray, originalBytes.Offset + 4);
            // 15 is the highest index this class defines. __elementSizes gives each index's fixed
            // width, with zero for variable-length members.
            __extraFixedBytes = ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 15, __elementSizes);
            // Each variable-length member gets a CacheSegment over the slice GetSegment returns
            // for its index. Indices 3, 5, 8 and 15 are skipped because those members are
            // fixed-size and accessed in place.
            _characterName = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, string>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 0, __binaryLastIndex, __tracker));
            _styleData = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<byte, string>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 1, __binaryLastIndex, __tracker));
            _items = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, global::Wish.InventoryItemData>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 2, __binaryLastIndex, __tracker));
            _position = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::Wish.SerializedVector2>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 4, __binaryLastIndex, __tracker));
            _foodStats = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<int, int>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 6, __binaryLastIndex, __tracker));
            _progress = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<int, byte[]>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 7, __binaryLastIndex, __tracker));
            _relationships = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<string, float>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 9, __binaryLastIndex, __tracker));
            _professions = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<global::Wish.ProfessionType, global::Wish.Profession>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 10, __binaryLastIndex, __tracker));
            _questData = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, byte[]>>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 11, __binaryLastIndex, __tracker));
            _statBonuses = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<global::Wish.StatType, float>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 12, __binaryLastIndex, __tracker));
            _mail = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<string, global::Wish.MailData>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 13, __binaryLastIndex, __tracker));
            // The pet at index 14 is deserialized now, so any cost or exception from reading it
            // happens during construction.
            _pet = ZeroFormatter.Segments.ObjectSegmentHelper.DeserializeSegment<TTypeResolver, global::Wish.PetItem>(originalBytes, 14, __binaryLastIndex, __tracker);
        }

        /// <summary>
        /// Reports only the tracker state. Serialize additionally rebuilds when __extraFixedBytes
        /// is non-null.
        /// </summary>
        public bool CanDirectCopy()
        {
            return !__tracker.IsDirty;
        }

        /// <summary>
        /// Returns the segment given to the constructor, header included.
        /// </summary>
        public System.ArraySegment<byte> GetBufferReference()
        {
            return __originalBytes;
        }

        /// <summary>
        /// One entry per index 0–15: 1 for the bool at 3, 4 for the int at 5, 1 for the bytes at 8
        /// and 15, and 0 for every variable-length member. Being static, it is initialized before
        /// any constructor runs, even though it is declared after the constructor.
        /// </summary>
        static readonly int[] __elementSizes = new int[] { 0, 0, 0, 1, 0, 4, 0, 0, 1, 0, 0, 0, 0, 0, 0, 1 };

        /// <summary>
        /// targetBytes is passed by ref so the helpers can replace the array. The return value
        /// comes from WriteSize or DirectCopyAll.
        /// </summary>
        public int Serialize(ref byte[] targetBytes, int offset)
        {
            // A rebuild happens when any member was changed, or when __extraFixedBytes exists to
            // supply fixed members the stored record lacks.
            if ((__extraFixedBytes != null) || (__tracker.IsDirty))
            {
                var startOffset = offset;
                // 72 = 8 + 4 × 16, which is two header Int32s (the second being the last index
                // read in the constructor) plus one Int32 slot for each index 0 through 15. Member
                // data starts right after this.
                const int tail = 72;
                offset += tail;

                // Members are written in ascending index order and each call returns its byte
                // count, so offset always points just past the previous member. Each call also
                // gets startOffset and its index to locate its header slot.
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, string>(ref targetBytes, startOffset, offset, 0, ref _characterName);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<byte, string>>(ref targetBytes, startOffset, offset, 1, ref _styleData);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, global::Wish.InventoryItemData>>(ref targetBytes, startOffset, offset, 2, ref _items);
                // Fixed members are serialized from the buffer, the extra fixed bytes and the
                // tracker rather than from a cached field.
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, bool>(ref targetBytes, startOffset, offset, 3, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, global::Wish.SerializedVector2>(ref targetBytes, startOffset, offset, 4, ref _position);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 5, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<int, int>>(ref targetBytes, startOffset, offset, 6, ref _foodStats);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<int, byte[]>>(ref targetBytes, startOffset, offset, 7, ref _progress);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, byte>(ref targetBytes, startOffset, offset, 8, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<string, float>>(ref targetBytes, startOffset, offset, 9, ref _relationships);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<global::Wish.ProfessionType, global::Wish.Profession>>(ref targetBytes, startOffset, offset, 10, ref _professions);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, byte[]>>>(ref targetBytes, startOffset, offset, 11, ref _questData);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<global::Wish.StatType, float>>(ref targetBytes, startOffset, offset, 12, ref _statBonuses);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<string, global::Wish.MailData>>(ref targetBytes, startOffset, offset, 13, ref _mail);
                // The pet goes through SerializeSegment with the current object, since it has no
                // CacheSegment.
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeSegment<TTypeResolver, global::Wish.PetItem>(ref targetBytes, startOffset, offset, 14, _pet);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, byte>(ref targetBytes, startOffset, offset, 15, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);

                // WriteSize receives the start offset, the end offset and 15 as the last index,
                // and its result is returned as the record length.
                return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 15);
            }
            else
            {
                // Nothing was changed and no extra fixed bytes exist, so the original record is
                // copied verbatim into targetBytes at offset.
                return ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
