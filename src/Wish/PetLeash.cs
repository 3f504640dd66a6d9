/*
 * Declares a usable item type that adds no behaviour of its own.
 */
using UnityEngine;
using ZeroFormatter;

using QFSW.QC;

namespace Wish
{
    public class PetLeash : UseItem
    {
    }
}
