/*
 * An empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;

namespace Wish
{
	public class CustomProjection : MonoBehaviour
	{
	}
}
