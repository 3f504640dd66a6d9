// Stand-in for the ZeroFormatter library: the attributes that mark formattable classes and their indexed members.
using System;

namespace ZeroFormatter
{
    /// <summary>Marks a class whose virtual members the generated formatter writes by index.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = true)]
    public class ZeroFormattableAttribute : Attribute
    {
    }

    /// <summary>The member's slot in the object record; slots are part of the saved format.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class IndexAttribute : Attribute
    {
        readonly int index;

        public IndexAttribute(int index)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "An Index slot cannot be negative.");
            }
            this.index = index;
        }

        internal int Index
        {
            get { return index; }
        }
    }

    /// <summary>Marks a member that is not written.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class IgnoreFormatAttribute : Attribute
    {
    }
}
