/*
 * An empty MonoBehaviour component that declares no members.
 */
using UnityEngine;

namespace Wish
{
	public class Book : MonoBehaviour {
	}
}
