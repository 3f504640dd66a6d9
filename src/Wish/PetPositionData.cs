/*
 * A ZeroFormatter record of one pet: id, position, scene, name, relationship, unique id and
 * hunger. The Index numbers set each field's slot in the data, so they must stay fixed.
 */
using UnityEngine;
using ZeroFormatter;

namespace Wish {
    [ZeroFormattable]
    public class PetPositionData {
        [Index(0)]
        public virtual ushort id {get; set;}
        [Index(1)]
        public virtual float x {get; set;}
        [Index(2)]
        public virtual float y {get; set;}
        [Index(3)]
        public virtual short scene {get; set;}
        [Index(4)]
        public virtual string name {get; set;}
        [Index(5)]
        public virtual byte relationship {get; set;}
        [Index(6)]
        public virtual int uniqueID {get; set;}
        [Index(7)]
        public virtual byte hunger {get; set;}
    }
}
