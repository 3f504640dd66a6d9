/*
 * Empty component; it carries no data and no behaviour of its own.
 */
using UnityEngine;

namespace Wish {
public class Foliage : MonoBehaviour {
}
}
